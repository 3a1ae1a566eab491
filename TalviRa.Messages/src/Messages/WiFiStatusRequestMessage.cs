using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class WiFiStatusRequestMessage : Message
    {
        public WiFiStatusRequestMessage(IProtocol protocol) : base(MessageType.WiFiStatusRequest, protocol) { }

        /// <summary>
        /// No body; the lock answers with a WiFiStatusResponseMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
