namespace TalviRa.Messages.Enumerations
{
    /// <summary>
    /// The lock's answer to a command. Names used by different callers for one answer share its
    /// value.
    /// </summary>
    public enum CommandResponseStatus : ushort
    {
        Ok = 0,
        OK = Ok,
        Success = Ok,
        UserNotAuthorized = 1,
        AccessDenied = 2,
        LocalTimeUnsynced = 4,
        TimestampMismatch = LocalTimeUnsynced,
        SequenceTooLow = 8,
        SequenceMismatch = SequenceTooLow,
        IncorrectChallenge = 10,
        MissingChallenge = 11,
    }
}
