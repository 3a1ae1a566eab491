using System;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class WiFiScanMessage : Message
    {
        public WiFiScanMessage(IProtocol protocol) : base(MessageType.WiFiScan, protocol) { }

        /// <summary>
        /// No body; the lock reports the scan start as an EventReportMessage, then each network as a WiFiScanResponseMessage.
        /// </summary>
        public override byte[] CreateBody()
        {
            return Array.Empty<byte>();
        }
    }
}
