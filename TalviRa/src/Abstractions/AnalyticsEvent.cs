namespace TalviRa.Abstractions
{
    /// <summary>
    /// Events sent to analytics; the name is what the analytics service receives.
    /// </summary>
    public enum AnalyticsEvent
    {
        DoConnect,
        DoDisconnect,
        ConnectionEstablished,
        ConnectionFailed,
        ConnectionTimeout,
        ConnectionDisappeared,
        SendingMessageWithoutKey,
        DeviceNoKeyId,
        LocalTimeOutOfSync,
        SequenceTooLow,
        UnhandledCommandError,
        BleCommand_TimestampMismatch,
        BleCommand_SequenceMismatch,
    }
}
