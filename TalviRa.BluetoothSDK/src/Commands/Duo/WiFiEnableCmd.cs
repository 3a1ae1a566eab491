/*
 * Turns on the device's WiFi and reports whether it connected, based on the device's "w1>" status
 * reply. Each subscription to Execute first listens for Duo text replies and then queues this
 * command at Low priority. The queue later calls Run, which sends "W1". The reply handler turns
 * the status into a single bool and ends the stream. The trailing Do passes errors to Fail and
 * completion to Complete, so the command finishes when the observable does.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    /// <summary>
    /// Turns on the WiFi on the device
    /// </summary>
    internal class WiFiEnableCmd : BluetoothCommand, IWiFiEnableCmd
    {
        public IObservable<bool> Execute(IBluetoothDevice device)
        {
            return Observable.Create<bool>(obs =>
            {
                // Without a peripheral the error is raised before anything is queued, so Run never
                // sends "W1" for this subscription.
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        // Replies are compared exactly, so "w1>4 " with a trailing space is not a
                        // success; it falls to the StartsWith case and errors.
                        switch (text)
                        {
                            // States 5 and 4 count as connected and yield true; 3 and 2 complete
                            // normally but yield false.
                            case "w1>5":
                            case "w1>4":
                                obs.OnNext(true);
                                obs.OnCompleted();
                                break;
                            case "w1>3":
                            case "w1>2":
                                obs.OnNext(false);
                                obs.OnCompleted();
                                break;
                            case var other when other.StartsWith("w1>"):
                                // Unknown replies to "W1" emit false before the error, so
                                // subscribers always see a value; unrelated lines are passed over.
                                obs.OnNext(false);
                                obs.OnError(new Exception($"Failed to start WiFi: {text}"));
                                break;
                        }
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                // Disposing only stops listening for replies; the queued command is left as it is.
                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(_ => { }, Fail, Complete);
        }

        /// <summary>
        /// Run only sends the text and does not complete the command itself; that happens through
        /// the Do in Execute once a reply ends the stream.
        /// </summary>
        protected override async Task Run()
        {
            await this.Device.SendDuoAsync("W1");
        }
    }
}
