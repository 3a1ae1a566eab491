/*
 * Wraps the lock's debug record without interpreting it, so Parse and CreateBody pass the same
 * byte array through unchanged.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class DebugInfoResponseMessage : Message
    {
        public DebugInfoResponseMessage(IProtocol protocol, byte[] data) : base(MessageType.DebugInfoResponse, protocol)
        {
            Data = data;
        }

        public byte[] Data { get; }

        /// <summary>
        /// Body layout: the lock's debug record, kept as raw bytes.
        /// </summary>
        public static DebugInfoResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            return new DebugInfoResponseMessage(protocol, data);
        }

        public override byte[] CreateBody()
        {
            // Returns the stored array itself, not a copy, so a change to it also changes Data.
            return Data;
        }
    }
}
