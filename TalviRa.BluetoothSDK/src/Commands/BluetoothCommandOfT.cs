using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Base of the commands that report results through an observable. The queue runs them like
    /// any command: Run(device) sends, and the end of its results completes or fails the command.
    /// </summary>
    public abstract class BluetoothCommand<T> : BluetoothCommand
    {
        protected abstract IObservable<T> Run(IBluetoothDevice device);

        /// <summary>
        /// The results EnqueueAndSubscribeForMessages built, set before the command is queued, so
        /// Run has them even while the caller is still storing its own copy. They start listening
        /// when the command runs.
        /// </summary>
        internal IConnectableObservable<T> Results { get; set; }

        /// <summary>
        /// Ends the caller's results with a send's error; set where the results are made.
        /// </summary>
        internal Action<Exception> SendFailed { get; set; }

        /// <summary>
        /// Sends without waiting for the write; a send that fails, or cannot be sealed, ends the
        /// caller's results with its error.
        /// </summary>
        protected void Send(Func<Task> send) => Observable.FromAsync(send).Subscribe(_ => { }, exception => SendFailed?.Invoke(exception));

        protected override Task Run()
        {
            try
            {
                Results?.Connect();
                (Run(Device) ?? Results)?.Subscribe(_ => { }, Fail, Complete);
            }
            catch (Exception ex)
            {
                Fail(ex);
            }

            return Task.CompletedTask;
        }
    }
}
