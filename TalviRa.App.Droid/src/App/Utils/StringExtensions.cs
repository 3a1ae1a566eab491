using System;
using System.Linq;

namespace TalviRa.App.Utils
{
    public static class StringExtensions
    {
        /// <summary>
        /// "555 123" becomes "555123".
        /// </summary>
        public static string RemoveWhitespace(this string value)
            => new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());

        /// <summary>
        /// Each pair of hex digits becomes one byte: "AABBCCDDEEFF" gives 6 bytes.
        /// </summary>
        public static byte[] HexStringToByteArray(this string hex)
            => Convert.FromHexString(hex);
    }
}
