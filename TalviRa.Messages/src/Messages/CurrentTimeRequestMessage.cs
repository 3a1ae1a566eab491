using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class CurrentTimeRequestMessage : Message
    {
        public CurrentTimeRequestMessage(IProtocol protocol) : base(MessageType.CurrentTimeRequest, protocol) { }

        /// <summary>
        /// No body; the lock answers with a CurrentTimeMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
