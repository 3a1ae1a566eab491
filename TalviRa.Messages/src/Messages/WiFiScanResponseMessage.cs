/*
 * Reports one network found by a Wi-Fi scan, as a signed signal-strength byte followed by the
 * network name in UTF-8.
 */
using System.Collections.Generic;
using System.Text;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class WiFiScanResponseMessage : Message
    {
        public WiFiScanResponseMessage(IProtocol protocol, string ssid, int rssi) : base(MessageType.WiFiScanResponse, protocol)
        {
            SSID = ssid;
            RSSI = rssi;
        }

        public string SSID { get; }
        public int RSSI { get; }

        /// <summary>
        /// Body layout: 1-byte signed RSSI (dBm), then the UTF-8 SSID to the end.
        /// </summary>
        public static WiFiScanResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            // The cast to sbyte makes the first byte signed, so 0xC4 (196) becomes 196 - 256 =
            // -60. An empty body throws on reading that byte.
            return new WiFiScanResponseMessage(protocol, Encoding.UTF8.GetString(data.SubArray(1)), (sbyte)data[0]);
        }

        public override string ToString()
        {
            return base.ToString() + $" SSID: {SSID} RSSI: {RSSI}";
        }

        public override byte[] CreateBody()
        {
            // Only RSSI values from -128 to 127 fit the one byte. A null SSID makes GetBytes
            // throw.
            var body = new List<byte> { (byte)(sbyte)RSSI };
            body.AddRange(Encoding.UTF8.GetBytes(SSID));
            return body.ToArray();
        }
    }
}
