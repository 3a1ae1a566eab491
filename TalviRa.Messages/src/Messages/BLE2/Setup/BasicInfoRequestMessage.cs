/*
 * A request with an empty body, known only by its BasicInfoRequest type; MessageFactory creates it
 * straight from the parsed protocol without reading a body.
 */
using System;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class BasicInfoRequestMessage : Message
    {
        public BasicInfoRequestMessage(IProtocol protocol) : base(MessageType.BasicInfoRequest, protocol) { }
        public BasicInfoRequestMessage(IMessageHeader header) : base(header) { }

        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
