/*
 * Exception type that can be built with a message or without one, in which case the base default
 * message applies.
 */
using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    public class InvalidMessageException : Exception
    {
        public InvalidMessageException()
        {
        }

        public InvalidMessageException(string message) : base(message)
        {
        }
    }
}
