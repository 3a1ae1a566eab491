/*
 * The version-2 header that comes before a message body. Parse splits received bytes into this
 * header and the remaining body, ToBytes writes the header back, and equality compares the
 * sequence and the challenge's contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;

namespace TalviRa.Messages.Protocols
{
    /// <summary>
    /// Block layout: 2-byte sequence, then the 6-byte challenge, 8 bytes in all.
    /// </summary>
    public class ProtocolV2 : IProtocol, IEquatable<ProtocolV2>
    {
        public const int ChallengeLength = 6;
        public const int Length = 2 + ChallengeLength;

        public ProtocolV2(ushort sequence, byte[] challenge)
        {
            Sequence = sequence;
            Challenge = challenge;
        }

        public ProtocolVersion Version => ProtocolVersion.V2;
        public ushort Sequence { get; }
        public byte[] Challenge { get; }

        public static (ProtocolV2, byte[]) Parse(byte[] data)
        {
            // For a 10-byte input, the sequence is bytes 0-1, the challenge is bytes 2-7, and the
            // returned body is the last two bytes.
            var protocol = new ProtocolV2(BitConverter.ToUInt16(data, 0), data.SubArray(2, ChallengeLength));
            return (protocol, data.SubArray(Length));
        }

        public byte[] ToBytes()
        {
            var bytes = new List<byte>();
            bytes.AddBytes(Sequence);
            bytes.AddRange(Challenge);
            return bytes.ToArray();
        }

        public override bool Equals(object obj) => Equals(obj as ProtocolV2);

        /// <summary>
        /// Compares the challenge's contents, not its references. A null Challenge on either side
        /// makes SequenceEqual throw.
        /// </summary>
        public bool Equals(ProtocolV2 other) =>
            other is not null && Sequence == other.Sequence && Challenge.SequenceEqual(other.Challenge);

        /// <summary>
        /// Hashes the challenge's hex text so that equal contents give equal hashes, in step with
        /// Equals.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(Sequence, Challenge.Hex());
    }
}
