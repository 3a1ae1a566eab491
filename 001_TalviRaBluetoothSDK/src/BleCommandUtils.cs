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
                bleCommandFactory.Create<IWriteRawCmd>(device.DeviceType)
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

                        if (match.Success)
                        {
                            // A two-part version like "3.9" leaves Build at -1, which the uint
                            // cast turns into 4294967295; an empty capture makes Version.Parse
                            // throw inside the handler.
                            var version = Version.Parse(match.Groups["version"].Value);
                            var info = new MsgDeviceInfo
                            {
                                Major = (uint)version.Major,
                                Minor = (uint)version.Minor,
                                Build = (uint)version.Build,
                                Bootloader = 2,
                                Softdevice = 256
                            };
                            obs.Respond(info);
                        }
                        else
                        {
                            // Both a non-matching reply and an error or timeout from the raw query
                            // end up here.
                            InsecureGetVersion();
                        }
                    }, ex => InsecureGetVersion());
                void InsecureGetVersion() =>
                    bleCommandFactory.Create<IReadDeviceInfoCmd>(device.DeviceType)
                        .Execute(device)
                        .Subscribe(
                            info => obs.Respond(info),
                            ex => obs.OnError(ex),
                            () => obs.OnCompleted());
                // The inner subscriptions are not tied to this result, so disposing it does not
                // cancel the commands in flight.
                return System.Reactive.Disposables.Disposable.Empty;
            });
    }
}
