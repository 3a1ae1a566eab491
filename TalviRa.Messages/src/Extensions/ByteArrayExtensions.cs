using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Copies length bytes from index; a negative length, or one past the end, stops at the end.
        /// </summary>
        public static byte[] SubArray(this byte[] data, int index, int length = -1)
        {
            var available = Math.Max(data.Length - index, 0);
            var count = length < 0 ? available : Math.Min(length, available);
            var result = new byte[count];
            Array.Copy(data, Math.Min(index, data.Length), result, 0, count);
            return result;
        }

        /// <summary>
        /// Upper-case hex pairs joined by dashes, e.g. "0A-FF".
        /// </summary>
        public static string Hex(this byte[] data) => BitConverter.ToString(data);

        /// <summary>
        /// The inverse of Hex; dashes are optional.
        /// </summary>
        public static byte[] ToBytes(this string hex) => Convert.FromHexString(hex.Replace("-", string.Empty));

        public static MessageType ParseBluetoothMessageType(this byte[] data) => (MessageType)BitConverter.ToUInt16(data, 0);

        /// <summary>
        /// Splits into pieces of at most size bytes, the last one holding the rest.
        /// </summary>
        public static IEnumerable<byte[]> ToChunks(this byte[] data, int size)
        {
            for (var index = 0; index < data.Length; index += size)
            {
                yield return data.SubArray(index, size);
            }
        }
    }
}
