namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// A step of the lock's configuration; the app passes the lock's values through.
    /// </summary>
    public enum ConfigurationStep : byte
    {
    }
}
