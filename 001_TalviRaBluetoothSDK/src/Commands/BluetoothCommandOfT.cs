using System;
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

        protected override Task Run()
        {
            try
            {
                Run(Device)?.Subscribe(_ => { }, Fail, Complete);
            }
            catch (Exception ex)
            {
                Fail(ex);
            }

            return Task.CompletedTask;
        }
    }
}
