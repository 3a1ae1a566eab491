/*
 * Asks the device to ping a server and returns the number that the device reports in its "wb>"
 * reply. Execute subscribes to Duo text first, then queues the command at Low priority; Run sends
 * "wb" when the queue reaches it. The first matching reply decides the outcome, and the trailing
 * Do ties the command's Fail and Complete to it.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    public class WiFiPingCmd : BluetoothCommand, IWiFiPingCmd
    {
        /// <summary>
        /// The time may be negative; -1 marks a failed ping.
        /// </summary>
        private readonly Regex _pattern = new Regex(@"wb>(?<time>-?\d+)");
        
        public IObservable<int> Execute(IBluetoothDevice device)
        {
            return Observable.Create<int>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        // The pattern is not anchored, so a line such as "xwb>12" also matches and
                        // yields 12.
                        var match = _pattern.Match(text);
                        if (match.Success)
                        {
                            var time = ParsingHelpers.ParseNumber(match.Groups["time"].Value);
                            // The time is emitted before the terminal signal, so a subscriber also
                            // sees -1 just before the error.
                            obs.OnNext(time);
                            
                            // Only exactly -1 counts as a failure. "wb>-1" emits -1 and then
                            // errors, while "wb>-5" emits -5 and completes normally.
                            if (time == -1)
                            {
                                obs.OnError(new Exception("Could not ping server"));
                            }
                            else
                            {
                                obs.OnCompleted();
                            }
                        }
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                // Disposal ends only the reply subscription.
                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
                .Do(_ => { }, Fail, Complete);
        }

        /// <summary>
        /// Completion is left to the reply handler, through the Do in Execute.
        /// </summary>
        protected override async Task Run()
        {
            await this.Device.SendDuoAsync("wb");
        }
    }
}
