/*
 * Event status codes stored as unsigned 16-bit values.
 */
namespace TalviRa.Messages.Enumerations
{
    public enum EventStatus : ushort
    {
        SetupCompleted = 1,
        Scanning = 2,
    }
}
