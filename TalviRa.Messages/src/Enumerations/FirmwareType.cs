namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// The firmware image a NewFirmware message announces; the app passes the lock's values
    /// through.
    /// </summary>
    public enum FirmwareType : byte
    {
    }
}
