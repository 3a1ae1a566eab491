using System;

namespace TalviRa.Messages.Extensions
{
    /// <summary>
    /// Lock time is a 4-byte count of seconds since LockG2Epoch (the Unix epoch, UTC).
    /// </summary>
    public static class Timing
    {
        public static DateTime LockG2Epoch { get; } = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime FromLockG2Time(uint seconds) => LockG2Epoch.AddSeconds(seconds);

        public static uint ToLockG2Time(this DateTime time) => (uint)(time.ToUniversalTime() - LockG2Epoch).TotalSeconds;
    }
}
