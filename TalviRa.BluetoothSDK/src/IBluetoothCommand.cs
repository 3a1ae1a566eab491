using System;
using System.Reactive;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Events;
using TalviRa.Messages.Abstractions;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// A unit of work that runs through a device's command queue. Priority decides where it is
    /// placed in that queue.
    /// </summary>
    public interface IBluetoothCommand
    {
        CommandPriority Priority { get; set; }

        event EventHandler<BluetoothCommandEventArgs> OnCompleted;
        event EventHandler<IBluetoothCommandFailedEventArgs> OnFailure;
        event EventHandler<BluetoothCommandResponseFailedEventArgs> OnCommandError;

        /// <summary>
        /// Runs the command on the device; the queue calls it when the command's turn comes.
        /// </summary>
        Task Execute(IBluetoothDevice device, IBluetoothService service, IBluetoothSession session, IEncryptor encryption);

        /// <summary>
        /// Starts command execution
        /// </summary>
        /// <param name="device">A reference to the ble device</param>
        /// <returns>One when command is done or error if it fails</returns>
        IObservable<Unit> Start(IBluetoothDevice device);
    }
}
