using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    /// <summary>
    /// The lock's answer to a message that was not encrypted (setup request, basic info).
    /// </summary>
    public class NonAuthenticatedCommandResponseMessage : Message
    {
        public NonAuthenticatedCommandResponseMessage(IProtocol protocol, MessageType responseToType, DateTime timestamp,
            ushort sequenceNumber, CommandResponseStatus status) : base(MessageType.NonAuthenticatedCommandResponse, protocol)
        {
            ResponseToType = responseToType;
            Timestamp = timestamp;
            SequenceNumber = sequenceNumber;
            Status = status;
        }

        public MessageType ResponseToType { get; }
        public DateTime Timestamp { get; }
        public ushort SequenceNumber { get; }
        public CommandResponseStatus Status { get; }

        /// <summary>
        /// Body layout as CommandResponseMessage: 2-byte type of the answered message, 4-byte lock
        /// time at 2, 2-byte sequence at 6, 2-byte status at 8, 10 bytes in all.
        /// </summary>
        public static NonAuthenticatedCommandResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            return new NonAuthenticatedCommandResponseMessage(protocol, data.ParseBluetoothMessageType(),
                Timing.FromLockG2Time(BitConverter.ToUInt32(data, 2)), BitConverter.ToUInt16(data, 6),
                (CommandResponseStatus)BitConverter.ToUInt16(data, 8));
        }

        public override string ToString()
        {
            return base.ToString() + $" Response to: {ResponseToType} Timestamp: {Timestamp} " +
                   $"Sequence: {SequenceNumber} Status: {Status}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes(ResponseToType);
            body.AddBytes(Timestamp);
            body.AddBytes(SequenceNumber);
            body.AddBytes((ushort)Status);
            return body.ToArray();
        }
    }
}
