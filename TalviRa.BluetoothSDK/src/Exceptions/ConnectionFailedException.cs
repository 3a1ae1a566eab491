/*
 * Exception type that adds nothing beyond a message passed to System.Exception.
 */
using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException(string message) : base(message)
        {
        }
    }
}
