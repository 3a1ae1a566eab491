/*
 * Carries the lock's setup data as opaque bytes: Parse keeps the received array, and CreateBody
 * returns that same array rather than a copy.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class StartSetupProcessMessage : Message
    {
        public StartSetupProcessMessage(IProtocol protocol, byte[] data) : base(MessageType.StartSetupProcess, protocol)
        {
            Data = data;
        }

        public byte[] Data { get; }

        /// <summary>
        /// Body layout: the lock's setup data, kept as raw bytes.
        /// </summary>
        public static StartSetupProcessMessage Parse(IProtocol protocol, byte[] data)
        {
            // No length check is made here, so any body, even an empty one, is accepted.
            return new StartSetupProcessMessage(protocol, data);
        }

        public override byte[] CreateBody()
        {
            return Data;
        }
    }
}
