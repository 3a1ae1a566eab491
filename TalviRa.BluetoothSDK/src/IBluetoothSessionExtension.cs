/*
 * Builds outgoing message headers from session state: V1 pairs the next sequence number with
 * drift-corrected UTC time, V2 pairs it with a six-byte challenge.
 */
using System;
using System.Runtime.CompilerServices;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.BluetoothSDK
{
    static class IBluetoothSessionExtension
    {
        public static ProtocolV1 ToProtocolV1(this IBluetoothSession session) =>
            new ProtocolV1(session.NextSequenceNumber, DateTime.UtcNow + session.TimeDrift);

        public static ProtocolV2 ToProtocolV2(this IBluetoothSession session) =>
            new ProtocolV2(session.NextSequenceNumber, session.GetUnoChallenge());

        /// <summary>
        /// On a little-endian platform this keeps the six high-order bytes: 0x1122334455667788
        /// yields 66 55 44 33 22 11.
        /// </summary>
        public static byte[] GetUnoChallenge(this IBluetoothSession session) =>
            BitConverter.GetBytes(session.Challenge)[2..];

        /// <summary>
        /// Reverses GetUnoChallenge with the low two bytes zeroed: those six bytes give
        /// 0x1122334455660000.
        /// </summary>
        public static ulong ConvertUnoChallengeToUlong(this ProtocolV2 protocolV2)
            {
                var bytes = new byte[8];
                Array.Copy(protocolV2.Challenge, 0, bytes, 2, 6);
                return BitConverter.ToUInt64(bytes);
            }
        public static IMessageHeader ToMessageHeader(this IBluetoothSession session, MessageType type, ProtocolVersion protocolVersion)
        {
            // Any other version throws.
            IProtocol protocol = protocolVersion switch
            {
                ProtocolVersion.V1 => session.ToProtocolV1(),
                ProtocolVersion.V2 => session.ToProtocolV2(),
                _ => throw new Exception($"Unsupported protocol {protocolVersion}")
            };
            return new MessageHeader(type, protocol);
        }
    }
}
