/*
 * Parses a signed decimal integer with invariant culture, throwing FormatException or
 * OverflowException on bad input.
 */
using System;
using System.Globalization;

namespace TalviRa.BluetoothSDK
{
    public static class ParsingHelpers
    {
        public static int ParseNumber(string value)
        {
            return Int32.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
