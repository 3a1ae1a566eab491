using System;

namespace TalviRa.BluetoothSDK.Enumerations
{
    /// <summary>
    /// The flags byte of a lock's advertisement.
    /// </summary>
    [Flags]
    public enum AdvertisementFlag : byte
    {
        NoFlag = 0,
        SetupAllowed = 1
    }
}
