using System;
using System.Reactive;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// A unit of work that runs through a device's command queue. Priority decides where it is
    /// placed in that queue.
    /// </summary>
    public interface IBluetoothCommand
    {
        CommandPriority Priority { get; set; }

        /// <summary>
        /// Starts command execution
        /// </summary>
        /// <param name="device">A reference to the ble device</param>
        /// <returns>One when command is done or error if it fails</returns>
        IObservable<Unit> Start(IBluetoothDevice device);
    }
}
