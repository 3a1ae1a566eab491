namespace TalviRa.App.Models
{
    /// <summary>
    /// Steps of a firmware update.
    /// </summary>
    public enum DFUStatus
    {
    }
}
