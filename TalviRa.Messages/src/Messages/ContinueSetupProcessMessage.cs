using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class ContinueSetupProcessMessage : Message
    {
        public ContinueSetupProcessMessage(IProtocol protocol) : base(MessageType.ContinueSetupProcess, protocol) { }

        /// <summary>
        /// No body; the header alone asks the lock to go on with its setup.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
