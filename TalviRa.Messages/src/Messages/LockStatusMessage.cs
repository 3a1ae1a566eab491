/*
 * Carries the lock's status record as opaque bytes: Parse stores the body, and CreateBody returns
 * that same array.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class LockStatusMessage : Message
    {
        public LockStatusMessage(IProtocol protocol, byte[] data) : base(MessageType.LockStatus, protocol)
        {
            Data = data;
        }

        public byte[] Data { get; }

        /// <summary>
        /// Body layout: the lock's status record, kept as raw bytes.
        /// </summary>
        public static LockStatusMessage Parse(IProtocol protocol, byte[] data)
        {
            // No length check is made, so an empty body gives an empty Data.
            return new LockStatusMessage(protocol, data);
        }

        public override byte[] CreateBody()
        {
            return Data;
        }
    }
}
