using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;

namespace TalviRa.Messages.Protocols
{
    /// <summary>
    /// Block layout: 2-byte sequence, then the 4-byte lock time (seconds since Timing.LockG2Epoch),
    /// 6 bytes in all.
    /// </summary>
    public class ProtocolV1 : IProtocol, IEquatable<ProtocolV1>
    {
        public const int Length = 6;

        public ProtocolV1(ushort sequence, DateTime timestamp)
        {
            Sequence = sequence;
            Timestamp = timestamp;
        }

        public ProtocolVersion Version => ProtocolVersion.V1;
        public ushort Sequence { get; }
        public DateTime Timestamp { get; }

        public static (ProtocolV1, byte[]) Parse(byte[] data)
        {
            var protocol = new ProtocolV1(BitConverter.ToUInt16(data, 0), Timing.FromLockG2Time(BitConverter.ToUInt32(data, 2)));
            return (protocol, data.SubArray(Length));
        }

        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            bytes.AddBytes(Sequence);
            bytes.AddBytes(Timestamp);
            return bytes.ToArray();
        }

        public override bool Equals(object obj) => Equals(obj as ProtocolV1);

        /// <summary>
        /// Equal when the wire bytes are equal, so the time counts in whole lock seconds.
        /// </summary>
        public bool Equals(ProtocolV1 other) =>
            other is not null && Sequence == other.Sequence && Timestamp.ToLockG2Time() == other.Timestamp.ToLockG2Time();

        public override int GetHashCode() => HashCode.Combine(Sequence, Timestamp.ToLockG2Time());
    }
}
