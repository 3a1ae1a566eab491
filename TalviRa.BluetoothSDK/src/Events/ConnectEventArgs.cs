/*
 * Event data that carries a connection duration.
 */
using System;

namespace TalviRa.BluetoothSDK.Events
{
    public class ConnectEventArgs : EventArgs
    {
        public ConnectEventArgs(TimeSpan duration)
        {
            Duration = duration;
        }

        public TimeSpan Duration { get; }
    }
}
