namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Scans for Wi-Fi networks; emits each access point found.
    /// </summary>
    public interface IWiFiScanCmd : IObservableBleCmd<WiFiEventArgs>
    {
    }
}
