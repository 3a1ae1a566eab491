/*
 * Carries one event status from the lock: Parse reads it as a 16-bit value, and CreateBody writes
 * it back as a ushort through AddBytes.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class EventReportMessage : Message
    {
        public EventReportMessage(IProtocol protocol, EventStatus status) : base(MessageType.EventReport, protocol)
        {
            Status = status;
        }

        public EventStatus Status { get; }

        /// <summary>
        /// Body layout: 2-byte event status.
        /// </summary>
        public static EventReportMessage Parse(IProtocol protocol, byte[] data)
        {
            // The enum cast does not check the value, so a status that EventStatus does not name
            // is kept as its number, and ToString prints that number. Bytes after the second are
            // ignored.
            return new EventReportMessage(protocol, (EventStatus)BitConverter.ToUInt16(data, 0));
        }

        public override string ToString()
        {
            return base.ToString() + $" Status: {Status}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes((ushort)Status);
            return body.ToArray();
        }
    }
}
