/*
 * Declares session state shared with the lock; every member is settable except NextSequenceNumber
 * and AppPrivateKey, which are read-only.
 */
using System;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// Provides session information with Lock
    /// </summary>
    public interface IBluetoothSession
    {
        uint KeyId { get; set; }
        DateTime Timestamp { get; set; }
        TimeSpan TimeDrift { get; set; }
        ulong Challenge { get; set; }
        ushort Sequence { get; set; }
        ushort NextSequenceNumber { get; }
        byte[] AppPrivateKey { get; }
    }
}
