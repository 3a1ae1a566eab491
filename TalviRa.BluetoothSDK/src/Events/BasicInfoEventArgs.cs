/*
 * Event data that carries a LockUnoInfo record.
 */
using TalviRa.Messages.Models;
using System;

namespace TalviRa.BluetoothSDK.Events
{
    public class BasicInfoEventArgs : EventArgs
    {
        public BasicInfoEventArgs(LockUnoInfo info)
        {
            Info = info;
        }
        public LockUnoInfo Info { get; }
    }
}
