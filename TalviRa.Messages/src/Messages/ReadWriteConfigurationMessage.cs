/*
 * Reads or writes one configuration parameter on the lock: the flag says which, the parameter says
 * what, and Value carries the bytes to write. Parse and CreateBody share one layout of flag,
 * parameter and trailing value.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class ReadWriteConfigurationMessage : Message
    {
        public ReadWriteConfigurationMessage(IProtocol protocol, ReadWriteConfiguration flag, ConfigurationParameter parameter, byte[] value)
            : base(MessageType.ReadWriteConfiguration, protocol)
        {
            Flag = flag;
            Parameter = parameter;
            Value = value;
        }

        public ReadWriteConfiguration Flag { get; }
        public ConfigurationParameter Parameter { get; }
        public byte[] Value { get; }

        /// <summary>
        /// Body layout: 1-byte read/write flag, 2-byte parameter at 1, then the value to the end
        /// (empty on a read).
        /// </summary>
        public static ReadWriteConfigurationMessage Parse(IProtocol protocol, byte[] data)
        {
            // A body shorter than three bytes makes BitConverter throw. Whatever follows the
            // parameter becomes Value, whatever its length.
            return new ReadWriteConfigurationMessage(protocol, (ReadWriteConfiguration)data[0],
                (ConfigurationParameter)BitConverter.ToUInt16(data, 1), data.SubArray(3));
        }

        public override string ToString()
        {
            return base.ToString() + $" {Flag} {Parameter}: {Value.Hex()}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte> { (byte)Flag };
            body.AddBytes((ushort)Parameter);
            // Value is appended as the last field with no length prefix, so the receiver takes the
            // rest of the body as the value. A null Value makes AddRange throw.
            body.AddRange(Value);
            return body.ToArray();
        }
    }
}
