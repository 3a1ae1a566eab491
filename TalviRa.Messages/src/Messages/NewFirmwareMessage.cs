/*
 * Announces a firmware image to the lock with its type, version, address, size and CRC. The public
 * constructor fixes the NewFirmware type, while the protected one lets NewFirmwareResumeMessage
 * reuse the same fields under its own type. Parse and CreateBody share one fixed 15-byte layout.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class NewFirmwareMessage : Message
    {
        public NewFirmwareMessage(IProtocol protocol, FirmwareType firmwareType, uint version, uint address, uint size, ushort crc)
            : this(MessageType.NewFirmware, protocol, firmwareType, version, address, size, crc)
        {
        }

        /// <summary>
        /// Takes the message type from the caller so that a subclass can send these same fields as
        /// a different message.
        /// </summary>
        protected NewFirmwareMessage(MessageType messageType, IProtocol protocol, FirmwareType firmwareType, uint version, uint address, uint size, ushort crc)
            : base(messageType, protocol)
        {
            FirmwareType = firmwareType;
            Version = version;
            Address = address;
            Size = size;
            Crc = crc;
        }

        public FirmwareType FirmwareType { get; }
        public uint Version { get; }
        public uint Address { get; }
        public uint Size { get; }
        public ushort Crc { get; }

        /// <summary>
        /// Body layout: 1-byte firmware type, 4-byte version at 1, 4-byte address at 5, 4-byte size
        /// at 9, 2-byte CRC at 13, 15 bytes in all.
        /// </summary>
        public static NewFirmwareMessage Parse(IProtocol protocol, byte[] data)
        {
            // Reads at fixed offsets, so a body shorter than 15 bytes makes BitConverter throw.
            // Bytes past offset 14 are left for subclasses such as NewFirmwareResumeMessage, and
            // the type byte is cast without a range check.
            return new NewFirmwareMessage(protocol, (FirmwareType)data[0], BitConverter.ToUInt32(data, 1),
                BitConverter.ToUInt32(data, 5), BitConverter.ToUInt32(data, 9), BitConverter.ToUInt16(data, 13));
        }

        public override string ToString()
        {
            return base.ToString() + $" Type: {FirmwareType} Version: {Version} Address: {Address} Size: {Size} Crc: {Crc}";
        }

        public override byte[] CreateBody()
        {
            // The type byte goes first, followed by version, address, size and CRC, in the order
            // Parse reads them.
            var body = new List<byte> { (byte)FirmwareType };
            body.AddBytes(Version);
            body.AddBytes(Address);
            body.AddBytes(Size);
            body.AddBytes(Crc);
            return body.ToArray();
        }
    }
}
