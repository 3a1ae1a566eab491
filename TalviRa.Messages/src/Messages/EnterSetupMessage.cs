using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class EnterSetupMessage : Message
    {
        public EnterSetupMessage(IProtocol protocol) : base(MessageType.EnterSetup, protocol) { }

        /// <summary>
        /// No body; the lock answers with a CommandResponseMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
