/*
 * Asks the lock to continue a firmware transfer. It keeps every NewFirmwareMessage field under the
 * NewFirmwareResume type and adds the position to resume from, placed right after the base fields.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class NewFirmwareResumeMessage : NewFirmwareMessage
    {
        public NewFirmwareResumeMessage(IProtocol protocol, FirmwareType firmwareType, uint version, uint address, uint size, ushort crc, uint resumePosition)
            : base(MessageType.NewFirmwareResume, protocol, firmwareType, version, address, size, crc)
        {
            ResumePosition = resumePosition;
        }

        public uint ResumePosition { get; }

        /// <summary>
        /// Body layout: the 15 bytes of NewFirmwareMessage, then the 4-byte resume position at 15.
        /// </summary>
        public static new NewFirmwareResumeMessage Parse(IProtocol protocol, byte[] data)
        {
            // Lets the base Parse read the first 15 bytes, then copies its fields into a resume
            // message, because the base result carries the NewFirmware type. A body under 15 + 4 =
            // 19 bytes throws.
            var firmware = NewFirmwareMessage.Parse(protocol, data);
            return new NewFirmwareResumeMessage(protocol, firmware.FirmwareType, firmware.Version, firmware.Address,
                firmware.Size, firmware.Crc, BitConverter.ToUInt32(data, 15));
        }

        public override string ToString()
        {
            return base.ToString() + $" Resume: {ResumePosition}";
        }

        public override byte[] CreateBody()
        {
            // Starts from the base body so that the resume position follows the base fields, which
            // is where Parse expects it.
            var body = new List<byte>(base.CreateBody());
            body.AddBytes(ResumePosition);
            return body.ToArray();
        }
    }
}
