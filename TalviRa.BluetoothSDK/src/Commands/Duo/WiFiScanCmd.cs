/*
 * Scans for WiFi networks on a Duo device by sending "WL" and streams each access point that is
 * found. The device answers with a count line, "wl>ap found #:N", and one "wl>ssid;rssi" line per
 * access point. The expected count and the number received so far live inside each subscription,
 * and the stream completes once the received count reaches the expected count. Errors are only
 * logged as warnings.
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
    internal class WiFiScanCmd : BluetoothCommand, IWiFiScanCmd
    {
        /// <summary>
        /// Matches the line that gives the number of access points found.
        /// </summary>
        private static readonly Regex CountPattern = new Regex(@"wl>ap found #:(?<count>\d+)");
        /// <summary>
        /// The SSID is everything up to the first ';' and may be empty; the RSSI may be negative.
        /// </summary>
        private static readonly Regex ApPattern = new Regex(@"wl>(?<ssid>[^;]*);(?<rssi>-?\d+)");

        /// <summary>
        /// The Do step logs each SSID and logs errors as warnings without calling Fail; completion
        /// still calls Complete.
        /// </summary>
        public IObservable<WiFiEventArgs> Execute(IBluetoothDevice device)
        {
            return Observable.Create<WiFiEventArgs>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                // expected stays 0 until the count line has been read.
                var expected = 0;
                var count = 0;

                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(
                    text =>
                    {
                        var countMatch = CountPattern.Match(text);
                        if (countMatch != null && countMatch.Success)
                        {
                            expected = ParsingHelpers.ParseNumber(countMatch.Groups["count"].Value);
                            // With no access points found nothing more follows.
                            if (count >= expected)
                            {
                                obs.OnCompleted();
                            }
                        }
                        else
                        {
                            var apMatch = ApPattern.Match(text);
                            if (apMatch != null && apMatch.Success)
                            {
                                var ssid = apMatch.Groups["ssid"].Value;
                                var rssi = ParsingHelpers.ParseNumber(apMatch.Groups["rssi"].Value);

                                obs.OnNext(new WiFiEventArgs(ssid, rssi));
                                // The counter is incremented before the comparison, so when the
                                // count line said 2 the stream completes on the second access
                                // point line.
                                if (++count >= expected)
                                {
                                    obs.OnCompleted();
                                }
                            }
                        }
                    });

                device.EnqueueCommand(this, CommandPriority.Low);

                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(
                wifi => Logger.Debug($"Found {wifi.SSID}"),
                ex => Logger.Warn(ex.Message),
                Complete
            );
        }

        protected override async Task Run()
        {
            await this.Device.SendDuoAsync("WL");
        }
    }
}
