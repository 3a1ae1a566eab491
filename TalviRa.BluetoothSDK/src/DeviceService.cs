namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// GATT services of the locks; ToGuid gives each one's UUID.
    /// </summary>
    public enum DeviceService
    {
        Send,
        Receive,
        UnoMessageService,
        SendHomeKit,
        HomeKitLockMechanism,
        NordicUart
    }
}
