/*
 * Byte-sized lock state: 0 means unlocked and 1 means locked.
 */
namespace TalviRa.Messages.Enumerations
{
    public enum LockState : byte
    {
        Unlocked = 0,
        Locked = 1,
    }
}
