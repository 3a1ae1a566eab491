namespace TalviRa.BluetoothSDK.Enumerations
{
    /// <summary>
    /// Wi-Fi state digit of a Duo's debug info line; the values of the protocol's WiFiState.
    /// </summary>
    public enum WiFiState
    {
        Off = 0,
        Initialising = 1,
        Ready = 2,
        NotConnected = 3,
        GotIp = 4,
        Connected = 5
    }
}
