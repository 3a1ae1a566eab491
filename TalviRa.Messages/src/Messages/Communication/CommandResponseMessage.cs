/*
 * A response to a command: it names the message type it answers, that message's timestamp and
 * sequence number, and a status. Parse reads a 10-byte body, and CreateBody writes the same fields
 * back in the same order.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class CommandResponseMessage : Message
    {
        public CommandResponseMessage(IMessageHeader header, MessageType responseToType, DateTime timestampRespondedTo,
            ushort sequenceRespondedTo, CommandResponseStatus status) : base(header)
        {
            ResponseToType = responseToType;
            TimestampRespondedTo = timestampRespondedTo;
            SequenceRespondedTo = sequenceRespondedTo;
            Status = status;
        }

        public CommandResponseMessage(IProtocol protocol, MessageType responseToType,
            DateTime timestampRespondedTo, ushort sequenceRespondedTo, CommandResponseStatus status) :
            base(MessageType.CommandResponse, protocol)
        {
            ResponseToType = responseToType;
            TimestampRespondedTo = timestampRespondedTo;
            SequenceRespondedTo = sequenceRespondedTo;
            Status = status;
        }

        public MessageType ResponseToType { get; }
        public ushort SequenceRespondedTo { get; }
        public DateTime TimestampRespondedTo { get; }
        public CommandResponseStatus Status { get; }

        /// <summary>
        /// The type code comes first, then the lock time as a uint32 at offset 2, the sequence at 6
        /// and the status at 8. A body under 10 bytes makes BitConverter throw.
        /// </summary>
        public static CommandResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            // Assumes its a valid message type
            var messageType = data.ParseBluetoothMessageType();
            // Converts the lock's seconds count to a DateTime through Timing; CreateBody reverses
            // this with ToLockG2Time.
            var timestamp = Timing.FromLockG2Time(BitConverter.ToUInt32(data, 2));
            var sequence = BitConverter.ToUInt16(data, 6);
            // The cast does not check the value, so an unlisted status code keeps its numeric
            // value in the enum.
            var status = (CommandResponseStatus) BitConverter.ToUInt16(data, 8);

            return new CommandResponseMessage(protocol, messageType, timestamp, sequence, status);
        }

        public override string ToString()
        {
            return base.ToString() + $" Response to: {ResponseToType} " +
                   $"Timestamp: {TimestampRespondedTo} " +
                   $"Sequence: {SequenceRespondedTo} " +
                   $"Status: {Status}";
        }

        /// <summary>
        /// The field order must match Parse, or a response will not round-trip.
        /// </summary>
        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes(ResponseToType);
            body.AddBytes(TimestampRespondedTo.ToLockG2Time());
            body.AddBytes(SequenceRespondedTo);
            body.AddBytes((ushort)Status);
            return body.ToArray();
        }
    }
}
