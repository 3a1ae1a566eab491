/*
 * Connects a Duo device to a WiFi network. Init stores the SSID and password and returns the same
 * instance so calls can be chained; it must run before the command is executed, because Run builds
 * "WP:ssid:password" from them. Execute listens to Duo text before it queues the command at Low
 * priority. "wp>connected" completes the stream and any other "wp>" reply fails it.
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
    /// Connects the device to a WiFi network
    /// </summary>
    public class WiFiSetupCmd : BluetoothCommand, IWiFiSetupCmd
    {
        /// <summary>
        /// These are the values Run sends; they can be set only through Init.
        /// </summary>
        public string SSID { get; private set; } = string.Empty;
        public string Password { get; private set; } = string.Empty;

        public IWiFiSetupCmd Init(string ssid, string password)
        {
            this.SSID = ssid;
            this.Password = password;
            return this;
        }

        /// <summary>
        /// On error only the exception's message is passed to Fail.
        /// </summary>
        public IObservable<System.Reactive.Unit> Execute(IBluetoothDevice device)
        {
            return Observable.Create<System.Reactive.Unit>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        Logger.Debug($"Received {text}");
                        // Only the exact text "wp>connected" succeeds; another "wp>" reply fails the
                        // command, and unrelated lines are passed over.
                        if (text == "wp>connected")
                        {
                            obs.OnCompleted();
                        }
                        else if (text.StartsWith("wp>"))
                        {
                            obs.OnError(new Exception("Failed to connect"));
                        }
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(_ => { }, ex => Fail(ex.Message), Complete);
        }

        protected override async Task Run()
        {
            // The SSID and password are inserted as they are, separated by colons.
            var message = $"WP:{SSID}:{Password}";

            // Only the SSID is logged; the password is kept out of the log.
            Logger.Debug($"Sending WiFi setup for: {SSID}");

            await this.Device.SendDuoAsync(message);
        }
    }
}
