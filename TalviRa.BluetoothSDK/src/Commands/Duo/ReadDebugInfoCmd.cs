/*
 * Reads one status line from a Duo device and turns it into a DuoDebugInfo. Execute subscribes to
 * incoming Duo text before it queues itself at Low priority, so a quick reply is not missed. Run
 * sends "b", waits one second and then marks the command complete. The first line that matches
 * Pattern is parsed, emitted and ends the stream; other lines are only logged. Through
 * IReadCalibrationCmd the same reading is exposed as three angles.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Enumerations;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.BluetoothSDK.Models;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class ReadDebugInfoCmd : BluetoothCommand, IReadDebugInfoCmd, IReadCalibrationCmd
    {
        /// <summary>
        /// The fields must arrive in exactly this order; the three angles may be negative, and the
        /// W field is a single digit.
        /// </summary>
        private static readonly Regex Pattern = new Regex(@"A:(?<angle>-?\d+);F:(?<forward>-?\d+);R:(?<reverse>-?\d+);B:(?<battery>\d+);C:(?<charging>\d+);Ver:(?<version>[\d\.]*);Mopr:(?<operations>\d+);Rv:(?<rv>\d+);Rf:(?<rf>\d+);W:(?<wifi>\d)");

        public IObservable<DuoDebugInfo> Execute(IBluetoothDevice device)
        {
            // Nothing is sent until someone subscribes, and each subscription queues the command
            // again.
            return Observable.Create<DuoDebugInfo>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                // The listener is attached before the command is queued so that the reply cannot
                // arrive before anyone is listening.
                var receiver = device.Peripheral.ReceiveDuoText().Subscribe(text =>
                {
                    Logger.Debug($"Info: {text}");
                    var match = Pattern.Match(text);
                    if (match.Success)
                    {
                        obs.OnNext(MatchToDebugInfo(match));
                        obs.OnCompleted();
                    }
                });

                device.EnqueueCommand(this, CommandPriority.Low);

                // Disposing only detaches the text listener.
                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                });
            })
            .Do(_ => { }, Fail, Complete);
        }

        /// <summary>
        /// Calibration view of the same command: each debug reading is reduced to its (Angle,
        /// SecureAngle, UnsecureAngle) triple.
        /// </summary>
        IObservable<(int, int, int)> IObservableBleCmd<(int angle, int secureAngle, int unsecureAngle)>.Execute(
            IBluetoothDevice device) =>
            this.Execute(device).Select(x => (x.Angle, x.SecureAngle, x.UnsecureAngle));

        protected override async Task Run()
        {
            await this.Device.SendDuoAsync("b");
            // After this one-second wait the command completes whether or not a matching line has
            // arrived.
            await Task.Delay(1000);
            this.Complete();
        }
        
        /// <summary>
        /// Each raw angle is scaled by 0.779 and the cast truncates toward zero, so raw 100 gives
        /// 77.9 and then 77, and raw -100 gives -77. Charging is true only for "1", and WiFiState
        /// is the W digit cast to the enum.
        /// </summary>
        private static DuoDebugInfo MatchToDebugInfo(Match match)
        {
            return new DuoDebugInfo
            {
                Angle = (int) (0.779 * ParsingHelpers.ParseNumber(match.Groups["angle"].Value)),
                SecureAngle = (int) (0.779 * ParsingHelpers.ParseNumber(match.Groups["forward"].Value)),
                UnsecureAngle = (int) (0.779 * ParsingHelpers.ParseNumber(match.Groups["reverse"].Value)),
                Battery = ParsingHelpers.ParseNumber(match.Groups["battery"].Value),
                Charging = match.Groups["charging"].Value == "1",
                Version = match.Groups["version"].Value,
                Operations = ParsingHelpers.ParseNumber(match.Groups["operations"].Value),
                Rf = ParsingHelpers.ParseNumber(match.Groups["rf"].Value),
                Rv = ParsingHelpers.ParseNumber(match.Groups["rv"].Value),
                WiFiState = (WiFiState) ParsingHelpers.ParseNumber(match.Groups["wifi"].Value)
            };
        }
    }
}
