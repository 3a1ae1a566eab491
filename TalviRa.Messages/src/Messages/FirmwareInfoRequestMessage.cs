using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class FirmwareInfoRequestMessage : Message
    {
        public FirmwareInfoRequestMessage(IProtocol protocol) : base(MessageType.FirmwareInfoRequest, protocol) { }

        /// <summary>
        /// No body; the lock answers with a FirmwareInfoMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
