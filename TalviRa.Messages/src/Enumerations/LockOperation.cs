namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// Lock and Locking name one operation; Precise moves a Duo to an angle.
    /// </summary>
    public enum LockOperation : byte
    {
        Unlock = 0,
        Lock = 1,
        Locking = Lock,
        Precise = 2,
    }
}
