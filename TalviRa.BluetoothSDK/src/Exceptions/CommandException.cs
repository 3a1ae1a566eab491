/*
 * Exception type whose only constructor passes a message to System.Exception.
 */
using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
