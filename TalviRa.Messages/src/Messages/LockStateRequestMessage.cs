using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class LockStateRequestMessage : Message
    {
        public LockStateRequestMessage(IProtocol protocol) : base(MessageType.LockStateRequest, protocol) { }

        /// <summary>
        /// No body; the lock answers with a LockStateResponseMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
