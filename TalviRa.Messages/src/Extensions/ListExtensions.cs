using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Extensions
{
    /// <summary>
    /// Appends values in the message byte order (little-endian).
    /// </summary>
    public static class ListExtensions
    {
        public static void AddBytes(this List<byte> list, ushort value) => list.AddRange(BitConverter.GetBytes(value));

        public static void AddBytes(this List<byte> list, uint value) => list.AddRange(BitConverter.GetBytes(value));

        public static void AddBytes(this List<byte> list, MessageType value) => list.AddBytes(value.Value());

        /// <summary>
        /// Writes the 4-byte lock time.
        /// </summary>
        public static void AddBytes(this List<byte> list, DateTime value) => list.AddBytes(value.ToLockG2Time());
    }
}
