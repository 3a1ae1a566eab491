/*
 * Holds what an Uno reports about itself and presents it as an IDeviceInfo. All values are set
 * once in the constructor, and DeviceType is always Uno.
 */
using System;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Models
{
    /// <summary>
    /// What an Uno reports in its basic info response.
    /// </summary>
    public class LockUnoInfo : IDeviceInfo
    {
        public LockUnoInfo(FirmwareVersionLockG2 version, byte[] publicKey, byte[] uuid, uint batteryCharge, DateTime timestamp, ushort sequenceNumber)
        {
            Version = version;
            PublicKey = publicKey;
            UUID = uuid;
            BatteryCharge = batteryCharge;
            Timestamp = timestamp;
            SequenceNumber = sequenceNumber;
        }

        public FirmwareVersionLockG2 Version { get; }
        /// <summary>
        /// The explicit implementation hands out the same object in two ways: callers holding a
        /// LockUnoInfo get the concrete FirmwareVersionLockG2, and callers holding an IDeviceInfo
        /// get it as an IVersion.
        /// </summary>
        IVersion IDeviceInfo.Version => Version;
        public byte[] PublicKey { get; }
        public byte[] UUID { get; }
        public uint BatteryCharge { get; }
        public DateTime Timestamp { get; }
        public ushort SequenceNumber { get; }
        public FridayDeviceType DeviceType => FridayDeviceType.Uno;
    }
}
