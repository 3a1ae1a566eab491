/*
 * Read-only view of a device's public key, battery charge, version and device type.
 */
using TalviRa.Messages.Enumerations;

namespace TalviRa.Messages.Abstractions
{
    public interface IDeviceInfo
    {
        byte[] PublicKey { get; }
        uint BatteryCharge { get; }
        IVersion Version { get; }
        FridayDeviceType DeviceType { get; }
    }
}
