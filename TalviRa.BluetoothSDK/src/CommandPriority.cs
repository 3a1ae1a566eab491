namespace TalviRa.BluetoothSDK
{
    public enum CommandPriority
    {
        /// <summary>
        /// The raw Duo commands are all queued at Low.
        /// </summary>
        Low,
        Medium,
        High,
        First
    }
}
