namespace TalviRa.App.Abstractions
{
    public enum StorageKey
    {
        /// <summary>
        /// JSON map of manufacturer id to the peripheral's id.
        /// </summary>
        KnownDevices,
        PushToken,
    }
}
