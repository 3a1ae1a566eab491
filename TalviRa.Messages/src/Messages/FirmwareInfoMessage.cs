/*
 * Reports the lock's five firmware versions: Parse reads five 32-bit words into a
 * FirmwareVersionLockG2, and CreateBody writes them back in wire order.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Models;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class FirmwareInfoMessage : Message
    {
        public FirmwareInfoMessage(IProtocol protocol, FirmwareVersionLockG2 version) : base(MessageType.FirmwareInfo, protocol)
        {
            Version = version;
        }

        public FirmwareVersionLockG2 Version { get; }

        /// <summary>
        /// Body layout: 4-byte versions of softdevice, application, bootloader, hardware and Wi-Fi
        /// (the order of BasicInfoResponseMessage), 20 bytes in all.
        /// </summary>
        public static FirmwareInfoMessage Parse(IProtocol protocol, byte[] data)
        {
            // The model's constructor takes Wi-Fi before hardware, so the word at 16 is passed
            // before the one at 12. Hardware therefore comes from offset 12 and Wi-Fi from 16,
            // matching the order CreateBody writes them. A body under 20 bytes makes BitConverter
            // throw.
            return new FirmwareInfoMessage(protocol, new FirmwareVersionLockG2(
                BitConverter.ToUInt32(data, 0),
                BitConverter.ToUInt32(data, 4),
                BitConverter.ToUInt32(data, 8),
                BitConverter.ToUInt32(data, 16),
                BitConverter.ToUInt32(data, 12)));
        }

        public override string ToString()
        {
            return base.ToString() + $" {Version}";
        }

        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddBytes(Version.Softdevice);
            body.AddBytes(Version.Application);
            body.AddBytes(Version.Bootloader);
            // Hardware is written before WiFi so the bytes land where Parse reads them back.
            body.AddBytes(Version.Hardware);
            body.AddBytes(Version.WiFi);
            return body.ToArray();
        }
    }
}
