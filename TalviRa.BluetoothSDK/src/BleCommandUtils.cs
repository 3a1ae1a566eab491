using System;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Protocol;
using MsgDeviceInfo = TalviRa.Protocol.DeviceInfo;
using static TalviRa.BluetoothSDK.BluetoothUtils;

namespace TalviRa.BluetoothSDK
{
    public static class BleCommandUtils
    {
        /// <summary>
        /// Tries a raw "b" query first and falls back to the device-info command if that fails,
        /// times out after 3 seconds, or gives no version.
        /// </summary>
        public static IObservable<MsgDeviceInfo> CheckVersion(this IBleCommandFactory bleCommandFactory, IBluetoothDevice device) =>
            Observable.Create<MsgDeviceInfo>(obs =>
            {
                // We cannot read the proper version, because devices can be in a bad state.
                var subscriptions = new System.Reactive.Disposables.CompositeDisposable();
                subscriptions.Add(bleCommandFactory.Create<IWriteRawCmd>(device.DeviceType)
                    .Init("b")
                    .Execute(device)
                    .Timeout(TimeSpan.FromSeconds(3))
                    .Subscribe(str =>
                    {

                        // Match result something like:
                        // b0820|d94bb0a7|DFUver:0.0.20;Ver:3.9.0;Addr:imac
                        var regx = new Regex(@".*Ver:(?<version>[\d\.]*);");
                        // The pattern is greedy, so with several "Ver:" fields the last one
                        // followed by a semicolon wins, e.g. "DFUver:0.0.20;Ver:3.9.0;" gives
                        // 3.9.0.
                        var match = regx.Match(str);

                        if (match.Success && Version.TryParse(match.Groups["version"].Value, out var version))
                        {
                            // A two-part version like "3.9" leaves Build at -1, which counts as 0.
                            var info = new MsgDeviceInfo
                            {
                                Major = (uint)version.Major,
                                Minor = (uint)version.Minor,
                                Build = (uint)Math.Max(version.Build, 0),
                                Bootloader = 2,
                                Softdevice = 256
                            };
                            obs.Respond(info);
                        }
                        else
                        {
                            // A non-matching reply or an unreadable version, and an error or timeout
                            // from the raw query, end up here.
                            InsecureGetVersion();
                        }
                    }, ex => InsecureGetVersion()));
                void InsecureGetVersion() =>
                    subscriptions.Add(bleCommandFactory.Create<IReadDeviceInfoCmd>(device.DeviceType)
                        .Execute(device)
                        .Subscribe(
                            info => obs.Respond(info),
                            ex => obs.OnError(ex),
                            () => obs.OnCompleted()));
                // Disposing the result disposes the commands' subscriptions.
                return subscriptions;
            });
    }
}
