/*
 * Carries the lock's current time as a message: Parse turns a received body into a DateTime
 * through Timing.FromLockG2Time, and CreateBody writes Time back with the AddBytes extension.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class CurrentTimeMessage : Message
    {
        public CurrentTimeMessage(IProtocol protocol, DateTime time) : base(MessageType.CurrentTime, protocol)
        {
            Time = time;
        }

        public DateTime Time { get; }

        /// <summary>
        /// Body layout: 4-byte lock time.
        /// </summary>
        public static CurrentTimeMessage Parse(IProtocol protocol, byte[] data)
        {
            // Only the first four bytes are read, as an unsigned 32-bit value. A shorter body
            // makes BitConverter throw, and any bytes after the fourth are ignored.
            return new CurrentTimeMessage(protocol, Timing.FromLockG2Time(BitConverter.ToUInt32(data, 0)));
        }

        public override string ToString()
        {
            return base.ToString() + $" Time: {Time}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes(Time);
            return body.ToArray();
        }
    }
}
