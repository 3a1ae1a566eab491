using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Reads firmware versions and the public key of the lock.
    /// </summary>
    public interface IReadDeviceInfoCmd : IObservableBleCmd<DeviceInfo>
    {
    }
}
