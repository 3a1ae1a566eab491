/*
 * Carries a lock or unlock operation as the whole one-byte body, sent under the LockUnlockCommand
 * message type.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class LockUnlockStateMessage : Message
    {
        public LockUnlockStateMessage(IProtocol protocol, LockOperation operation) : base(MessageType.LockUnlockCommand, protocol)
        {
            Operation = operation;
        }

        public LockOperation Operation { get; }

        /// <summary>
        /// Body layout: 1-byte lock operation.
        /// </summary>
        public static LockUnlockStateMessage Parse(IProtocol protocol, byte[] data)
        {
            // Only the first byte is read. An empty body throws, and a value that LockOperation
            // does not name is kept as its number.
            return new LockUnlockStateMessage(protocol, (LockOperation)data[0]);
        }

        public override string ToString()
        {
            return base.ToString() + $" Operation: {Operation}";
        }

        public override byte[] CreateBody()
        {
            return new[] { (byte)Operation };
        }
    }
}
