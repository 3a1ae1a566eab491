using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    /// <summary>
    /// A scan could not start or failed. A platform failure carries the platform's error code.
    /// </summary>
    public class BleScanException : Exception
    {
        public enum ScanError
        {
            BluetoothDisabled,
            PlatformFailure
        }

        public BleScanException(ScanError error) : base($"Scan failed: {error}")
        {
            Error = error;
        }

        public BleScanException(int errorCode) : base($"Scan failed with error code {errorCode}")
        {
            Error = ScanError.PlatformFailure;
            ErrorCode = errorCode;
        }

        public ScanError Error { get; }
        public int ErrorCode { get; }
    }
}
