namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Turns Wi-Fi on; emits whether the lock got connected.
    /// </summary>
    public interface IWiFiEnableCmd : IObservableBleCmd<bool>
    {
    }
}
