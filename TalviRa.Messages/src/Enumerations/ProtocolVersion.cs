/*
 * Protocol versions stored as unsigned 16-bit values, numbered 1 and 2.
 */
namespace TalviRa.Messages.Enumerations
{
    public enum ProtocolVersion : ushort
    {
        V1 = 1,
        V2 = 2,
    }
}
