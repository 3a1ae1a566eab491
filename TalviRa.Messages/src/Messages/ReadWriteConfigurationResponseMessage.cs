/*
 * The lock's answer to a configuration read or write: a 16-bit status, the parameter it concerns,
 * and the value read or written. Success turns the status into a yes or no, and CreateBody writes
 * the fields back in the order Parse reads them.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class ReadWriteConfigurationResponseMessage : Message
    {
        public ReadWriteConfigurationResponseMessage(IProtocol protocol, CommandResponseStatus status, ConfigurationParameter parameter, byte[] value)
            : base(MessageType.ReadWriteConfigurationResponse, protocol)
        {
            Status = status;
            Parameter = parameter;
            Value = value;
        }

        public CommandResponseStatus Status { get; }
        public ConfigurationParameter Parameter { get; }
        /// <summary>
        /// The parameter's value: the one read, or the one written.
        /// </summary>
        public byte[] Value { get; }
        /// <summary>
        /// True only for CommandResponseStatus.Ok. Any other status, including a number the enum
        /// does not name, counts as a failure.
        /// </summary>
        public bool Success => Status == CommandResponseStatus.Ok;

        /// <summary>
        /// Body layout: 2-byte status, 2-byte parameter at 2, then the value to the end.
        /// </summary>
        public static ReadWriteConfigurationResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            // A body under four bytes makes BitConverter throw. The value is everything after the
            // parameter, with no length field.
            return new ReadWriteConfigurationResponseMessage(protocol, (CommandResponseStatus)BitConverter.ToUInt16(data, 0),
                (ConfigurationParameter)BitConverter.ToUInt16(data, 2), data.SubArray(4));
        }

        public override string ToString()
        {
            return base.ToString() + $" Status: {Status} {Parameter}: {Value.Hex()}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes((ushort)Status);
            body.AddBytes((ushort)Parameter);
            body.AddRange(Value);
            return body.ToArray();
        }
    }
}
