/*
 * Carries the setup code as the whole body, so Parse stores the received array and CreateBody
 * returns that same array.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class SetupCodeMessage : Message
    {
        public SetupCodeMessage(IProtocol protocol, byte[] setupCode) : base(MessageType.SetupCode, protocol)
        {
            SetupCode = setupCode;
        }

        public byte[] SetupCode { get; }

        /// <summary>
        /// Body layout: the setup code bytes, the whole body.
        /// </summary>
        public static SetupCodeMessage Parse(IProtocol protocol, byte[] data)
        {
            return new SetupCodeMessage(protocol, data);
        }

        public override byte[] CreateBody()
        {
            // No length is checked or added, so the code's own length sets the body's length.
            return SetupCode;
        }
    }
}
