namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// GATT characteristics of the locks; ToGuid gives each one's UUID.
    /// </summary>
    public enum DeviceCharacteristic
    {
        Send,
        Receive,
        HomeKitReceive,
        HomeKitSend,
        NordicUartRX,
        NordicUartTX
    }
}
