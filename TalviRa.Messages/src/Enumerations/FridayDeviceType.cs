namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// The device type byte of a lock's advertisement.
    /// </summary>
    public enum FridayDeviceType : byte
    {
        Unknown = 0,
        Uno = 16,
        Duo = 32,
        DuoCore = 33,
    }
}
