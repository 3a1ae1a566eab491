/*
 * A challenge request with an empty body. Parse takes only the protocol because there is nothing
 * to read, and CreateBody returns an empty array.
 */
using System;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class ChallengeRequestMessage : Message
    {
        public ChallengeRequestMessage(IMessageHeader header) : base(header)
        {
        }

        public ChallengeRequestMessage(IProtocol protocol) : base(MessageType.ChallengeRequest, protocol)
        {
        }

        /// <summary>
        /// MessageFactory calls this with the protocol alone, so any body bytes are ignored.
        /// </summary>
        public static ChallengeRequestMessage Parse(IProtocol protocol)
        {
            return new ChallengeRequestMessage(protocol);
        }

        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
