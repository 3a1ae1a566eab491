/*
 * Builds message protocols and headers from a session. V1 pairs the next sequence number with the
 * current UTC time corrected by the session's time drift. V2 pairs the next sequence number with
 * the session's Uno challenge.
 */
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;
using System;

namespace TalviRa.BluetoothSDK.Extensions
{
    public static class IBluetoothSessionExtension
    {
        public static ProtocolV1 ToProtocolV1(this IBluetoothSession session)
        {
            return new ProtocolV1(session.NextSequenceNumber, DateTime.UtcNow + session.TimeDrift);
        }

        public static ProtocolV2 ToProtocolV2(this IBluetoothSession session)
        {
            return new ProtocolV2(session.NextSequenceNumber, session.GetUnoChallenge());
        }

        public static IMessageHeader ToMessageHeader(this IBluetoothSession session, MessageType type, ProtocolVersion protocolVersion)
        {
            // Any protocol version other than V1 or V2 throws.
            IProtocol protocol = protocolVersion switch
            {
                ProtocolVersion.V1 => session.ToProtocolV1(),
                ProtocolVersion.V2 => session.ToProtocolV2(),
                _ => throw new Exception($"Unsupported protocol {protocolVersion}"),
            };

            return new MessageHeader(type, protocol);
        }
    }
}
