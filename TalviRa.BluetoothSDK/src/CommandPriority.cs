namespace TalviRa.BluetoothSDK
{
    public enum CommandPriority
    {
        /// <summary>
        /// Raw Duo commands in these files are all queued at Low.
        /// </summary>
        Low,
        Medium,
        High,
        First
    }
}
