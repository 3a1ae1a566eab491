/*
 * Sends an arbitrary text message to the device and returns the first Duo text reply. Init must
 * set the message before Execute's observable is subscribed. On subscribe, Execute listens for
 * replies and queues the command at Low priority; Run then sends the message as UTF-8 bytes.
 * Complete can be reached in two ways: from a reply through the trailing Do, or from Run after its
 * delay.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    public class WriteRawCmd : BluetoothCommand, IWriteRawCmd
    {
        public string? Message { get; private set; }

        public IObservable<string> Execute(IBluetoothDevice device)
        {
            return Observable.Create<string>(obs =>
            {
                // The check runs at subscribe time, so calling Init after Execute but before
                // subscribing still works.
                if (this.Message == null)
                {
                    obs.OnError(new Exception("Message cannot be null. Call `init` with the raw message to send before executing"));
                    return Disposable.Empty;
                }

                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        Logger.Debug($"Received {text}");
                        // Any first reply is the result and completes the command, whatever its
                        // content.
                        obs.OnNext(text);
                        obs.OnCompleted();
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(_ => { }, Fail, Complete);
        }

        /// <summary>
        /// Returns this for chaining, as in cmd.Init("b").Execute(device). Calling Init again
        /// replaces the message.
        /// </summary>
        public IWriteRawCmd Init(string message)
        {
            this.Message = message;
            return this;
        }

        protected override async Task Run()
        {
            Logger.Info($"Sending '{this.Message}' to {this.Device?.ManufacturerID}");
            // Message is not null here, because Execute raises its error before queueing when
            // Message is null.
            await this.Device.SendDuoAsync(Encoding.UTF8.GetBytes(this.Message!));
            // Completion after two seconds keeps the queue moving even if the device never
            // replies.
            await Task.Delay(2000);
            this.Complete();
        }
    }
}
