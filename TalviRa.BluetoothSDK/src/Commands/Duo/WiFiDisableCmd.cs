/*
 * Asks a Duo device to switch its WiFi off by sending "W0" and reports the result as a Unit stream
 * that only completes or fails. Execute listens to Duo text before it queues the command at Low
 * priority. The reply "w0>0" completes the stream, any other "w0>" reply fails it, and the Do step
 * passes that end to the command's Fail or Complete.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    /// <summary>
    /// Turns off the WiFi on the device
    /// </summary>
    public class WiFiDisableCmd : BluetoothCommand, IWiFiDisableCmd
    {
        /// <summary>
        /// No value is ever emitted; subscribers learn the result only from completion or error.
        /// </summary>
        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            return Observable.Create<Unit>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        // Another answer to "W0" ends the observable with an error; unrelated lines
                        // are passed over.
                        if (text == "w0>0")
                        {
                            obs.OnCompleted();
                        }
                        else if (text.StartsWith("w0>"))
                        {
                            obs.OnError(new Exception("WiFi did not turn off"));
                        }
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(_ => { }, Fail, Complete);
        }

        protected override async Task Run()
        {
            // Run only sends; success or failure is decided later by the reply handled in Execute.
            await this.Device.SendDuoAsync("W0");
        }
    }
}
