/*
 * Carries an Uno telemetry record without decoding it. The body read by Parse is the exact array
 * that CreateBody sends back.
 */
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class UnoTelemetryDataMessage : Message
    {
        public UnoTelemetryDataMessage(IProtocol protocol, byte[] data) : base(MessageType.UnoTelemetryData, protocol)
        {
            Data = data;
        }

        public byte[] Data { get; }

        /// <summary>
        /// Body layout: the lock's telemetry record, kept as raw bytes.
        /// </summary>
        public static UnoTelemetryDataMessage Parse(IProtocol protocol, byte[] data)
        {
            return new UnoTelemetryDataMessage(protocol, data);
        }

        public override byte[] CreateBody()
        {
            // Returns the stored array itself, so changing Data changes the body that is sent.
            return Data;
        }
    }
}
