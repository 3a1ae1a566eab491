/*
 * Extension helpers that give MessageType and ProtocolVersion their raw ushort values, plus a hex
 * label for logs.
 */
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Extensions
{
    public static class EnumerationExtensions
    {
        public static ushort Value(this MessageType messageType) => (ushort)messageType;

        public static ushort Value(this ProtocolVersion protocolVersion) => (ushort)protocolVersion;

        /// <summary>
        /// The X4 format pads to four upper-case hex digits, so a value of 36 becomes "0x0024".
        /// </summary>
        public static string Hex(this MessageType messageType) => $"0x{(ushort)messageType:X4}";
    }
}
