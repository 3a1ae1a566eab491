/*
 * Carries a lock's info: its 32-byte public key, four 32-bit version numbers, a 16-byte UUID, and
 * optional trailing timestamp, battery charge and WiFi firmware version. Parse reads these in
 * order into a LockUnoInfo, and CreateBody writes them back in the same order.
 */
using System;
using System.Collections.Generic;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Extensions;
using TalviRa.Messages.Models;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Exceptions;
using TalviRa.Messages.Protocols;

namespace TalviRa.Messages
{
    public class BasicInfoResponseMessage : Message
    {
        const int UUIDLength = 16;

        public BasicInfoResponseMessage(IMessageHeader header, LockUnoInfo lockG2Info) : base(header)
        {
            LockInfo = lockG2Info;
        }

        public BasicInfoResponseMessage(IProtocol protocol, LockUnoInfo lockG2Info) : base(MessageType.BasicInfoResponse,
            protocol)
        {
            LockInfo = lockG2Info;
        }

        public LockUnoInfo LockInfo { get; }

        /// <summary>
        /// The fixed part is 64 bytes: key at 0-31, softdevice, application, bootloader and
        /// hardware versions at 32, 36, 40 and 44, and the UUID at 48-63. The optional fields
        /// follow from offset 64.
        /// </summary>
        public static BasicInfoResponseMessage Parse(IProtocol protocol, byte[] data)
        {
            int offset = 0;
            var publicKey = data.SubArray(offset, Encryptor.KeyLength);
            offset += Encryptor.KeyLength;
            var softDeviceVersion = BitConverter.ToUInt32(data, offset);
            offset += 4;
            var appVersion = BitConverter.ToUInt32(data, offset);
            offset += 4;
            var bootloaderVersion = BitConverter.ToUInt32(data, offset);
            offset += 4;
            var hardwareVersion = BitConverter.ToUInt32(data, offset);
            offset += 4;

            var uuid = data.SubArray(offset, UUIDLength);
            offset += UUIDLength;

            // Bodies may end after the UUID, so each trailing field is read only when GetSizes
            // reports room for it, and is otherwise set to 0.
            var (timeStampBytes, batteryChargeBytes, wifiFirmwareVersionBytes) = GetSizes(data.Length);

            var timestampSeconds = timeStampBytes > 0 ? BitConverter.ToUInt32(data, offset) : 0;
            offset += timeStampBytes;

            var batteryCharge = batteryChargeBytes > 0 ? BitConverter.ToUInt32(data, offset) : 0;
            offset += batteryChargeBytes;

            var wifiFirmwareVersion = wifiFirmwareVersionBytes > 0 ? BitConverter.ToUInt32(data, offset) : 0;

            // The version object takes the WiFi version before the hardware version, which differs
            // from the order the fields were read.
            var lockG2Info = new LockUnoInfo
            (
                new FirmwareVersionLockG2(
                    softDeviceVersion,
                    appVersion,
                    bootloaderVersion,
                    wifiFirmwareVersion,
                    hardwareVersion
                ),
                publicKey,
                uuid,
                batteryCharge,
                Timing.FromLockG2Time(timestampSeconds),
                0
            );

            return new BasicInfoResponseMessage(protocol, lockG2Info);
        }

        public override string ToString()
        {
            return base.ToString() + $" {LockInfo.Version} " +
                   $"Time: {LockInfo.Timestamp} \tBattery: {LockInfo.BatteryCharge} " +
                   $"\tSEQ: {LockInfo.SequenceNumber}";
        }

        /// <summary>
        /// A field is counted once the body runs past its start. Length 64 gives none, 68 gives the
        /// timestamp only, 72 adds the battery charge, and 76 gives all three.
        /// </summary>
        private static (int timeStampBytes, int batteryChargeBytes, int wifiFirmwareVersionBytes) GetSizes(int length)
        {
            var timestampSecondsBytes = length > 64 ? 4 : 0;
            var batteryChargeBytes = length > 68 ? 4 : 0;
            var wifiFirmwareVersionBytes = length > 72 ? 4 : 0;
            return (timeStampBytes: timestampSecondsBytes, batteryChargeBytes: batteryChargeBytes,
                wifiFirmwareVersionBytes: wifiFirmwareVersionBytes);
        }

        /// <summary>
        /// Writes every trailing field every time, so a message parsed from a short body is
        /// re-encoded with the defaults Parse filled in.
        /// </summary>
        public override byte[] CreateBody()
        {
            var body = new List<byte>();
            body.AddRange(LockInfo.PublicKey);
            body.AddBytes(LockInfo.Version.Softdevice);
            body.AddBytes(LockInfo.Version.Application);
            body.AddBytes(LockInfo.Version.Bootloader);
            body.AddBytes(LockInfo.Version.Hardware);
            body.AddRange(LockInfo.UUID);
            body.AddBytes(LockInfo.Timestamp);
            body.AddBytes(LockInfo.BatteryCharge);
            body.AddBytes(LockInfo.Version.WiFi);

            return body.ToArray();
        }
    }
}
