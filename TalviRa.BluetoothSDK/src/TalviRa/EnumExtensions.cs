/*
 * Maps an operation to the lock state it leads to and flips states; any operation but Locking
 * gives Unlocked, any state but Locked inverts to Locked.
 */
using TalviRa.Enums;
using TalviRa.Messages.Enumerations;
using LockState = TalviRa.Messages.Enumerations.LockState;

namespace TalviRa
{
    public static class EnumExtensions
    {
        public static LockState ToLockState(this LockOperation operation) =>
            operation == LockOperation.Locking ? LockState.Locked : LockState.Unlocked;

        public static LockState Invert(this LockState state) =>
            state == LockState.Locked ? LockState.Unlocked : LockState.Locked;
    }
}
