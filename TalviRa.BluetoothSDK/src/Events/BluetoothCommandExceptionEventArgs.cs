/*
 * Failure event data that wraps an exception; its Message property reads through to the
 * exception's message.
 */
using System;

namespace TalviRa.BluetoothSDK.Events
{
    public class BluetoothCommandExceptionEventArgs : EventArgs, IBluetoothCommandFailedEventArgs
    {
        public BluetoothCommandExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public string Message => Exception.Message;
    }
}
