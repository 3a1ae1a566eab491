using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class WiFiStatusResponseMessage : Message
    {
        public WiFiStatusResponseMessage(IProtocol protocol, byte status) : base(MessageType.WiFiStatusResponse, protocol)
        {
            Status = status;
        }

        /// <summary>
        /// The lock's Wi-Fi status code, shown as it is.
        /// </summary>
        public byte Status { get; }

        /// <summary>
        /// Body layout: 1-byte Wi-Fi status.
        /// </summary>
        public static WiFiStatusResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            return new WiFiStatusResponseMessage(protocol, data[0]);
        }

        public override string ToString()
        {
            return base.ToString() + $" Status: {Status}";
        }

        public override byte[] CreateBody()
        {
            return new[] { Status };
        }
    }
}
