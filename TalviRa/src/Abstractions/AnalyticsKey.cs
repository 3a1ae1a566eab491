namespace TalviRa.Abstractions
{
    /// <summary>
    /// Property names of analytics events; the name is what the analytics service receives.
    /// </summary>
    public enum AnalyticsKey
    {
        Manufacturer,
        ManufacturerId,
        /// <summary>
        /// Misspelt twin of <see cref="ManufacturerId"/>, kept apart so events that use it keep
        /// their property name.
        /// </summary>
        ManufactuerId,
        ConnectTime,
        Error,
        LockTime,
        AppTime,
        AppCurrentTime,
        DeviceReportedTime,
        MessageTimestamp,
        TimeDrift,
        TimeToDeviceResponse,
        SequenceExpected,
        SequenceReceived,
        SequenceRespondedTo,
        AppLastSequence,
        DeviceLastSequence,
        MessageSequence,
        MessageStatus,
    }
}
