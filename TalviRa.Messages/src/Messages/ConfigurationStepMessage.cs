/*
 * Message whose whole body is a single configuration-step byte. Parse and CreateBody mirror each
 * other, so parsing a created body yields the same step.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class ConfigurationStepMessage : Message
    {
        public ConfigurationStepMessage(IProtocol protocol, ConfigurationStep step) : base(MessageType.ConfigurationStep, protocol)
        {
            Step = step;
        }

        public ConfigurationStep Step { get; }

        /// <summary>
        /// Body layout: 1-byte configuration step.
        /// </summary>
        public static ConfigurationStepMessage Parse(IProtocol protocol, byte[] data)
        {
            // Parse reads only data[0] and ignores any later bytes; an empty array throws
            // IndexOutOfRangeException. The enum cast does not check that the byte is a defined
            // step.
            return new ConfigurationStepMessage(protocol, (ConfigurationStep)data[0]);
        }

        public override string ToString()
        {
            return base.ToString() + $" Step: {Step}";
        }

        public override byte[] CreateBody()
        {
            // The body is exactly one byte, and the header is supplied by the base class.
            return new[] { (byte)Step };
        }
    }
}
