/*
 * Device info whose key, charge and version are assigned by callers while the device type is
 * always DuoCore.
 */
using System;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Models
{
    internal class DuoDeviceInfo : IDeviceInfo
    {
        public byte[] PublicKey { get; set; }
        public uint BatteryCharge { get; set; }
        public IVersion Version { get; set; }
        public FridayDeviceType DeviceType => FridayDeviceType.DuoCore;
    }
}
