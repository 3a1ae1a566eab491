namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// A lock setting read or written by ReadWriteConfiguration; the app passes the lock's values
    /// through.
    /// </summary>
    public enum ConfigurationParameter : ushort
    {
    }
}
