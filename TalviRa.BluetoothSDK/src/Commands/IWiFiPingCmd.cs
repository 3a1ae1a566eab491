namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Pings the server over Wi-Fi; emits the round-trip time.
    /// </summary>
    public interface IWiFiPingCmd : IObservableBleCmd<int>
    {
    }
}
