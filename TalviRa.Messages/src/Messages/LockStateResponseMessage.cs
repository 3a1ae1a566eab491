/*
 * Answers with the lock's state in a single byte, which Parse reads and CreateBody writes back.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class LockStateResponseMessage : Message
    {
        public LockStateResponseMessage(IProtocol protocol, LockState currentState) : base(MessageType.LockStateResponse, protocol)
        {
            CurrentState = currentState;
        }

        public LockState CurrentState { get; }

        /// <summary>
        /// Body layout: 1-byte lock state.
        /// </summary>
        public static LockStateResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            // An empty body throws IndexOutOfRangeException. The cast accepts any byte value, even
            // one LockState does not name, and later bytes are ignored.
            return new LockStateResponseMessage(protocol, (LockState)data[0]);
        }

        public override string ToString()
        {
            return base.ToString() + $" State: {CurrentState}";
        }

        public override byte[] CreateBody()
        {
            return new[] { (byte)CurrentState };
        }
    }
}
