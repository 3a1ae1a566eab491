/*
 * Byte flag that selects write (0) or read (1) for a configuration request.
 */
namespace TalviRa.Messages.Enumerations
{
    public enum ReadWriteConfiguration : byte
    {
        Write = 0,
        Read = 1,
    }
}
