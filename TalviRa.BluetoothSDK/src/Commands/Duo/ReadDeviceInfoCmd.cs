/*
 * Reads the device's DeviceInfo, fills in default bootloader and softdevice values, stores the
 * result on the device and returns it. The command is queued with CommandPriority.First, and the
 * request goes out wrapped but unencrypted through SendDuoAsync.
 */
using System;
using System.Reactive.Linq;
using TalviRa.BluetoothSDK.Commands.Duo;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class ReadDeviceInfoCmd : BluetoothCommand<DeviceInfo>, IReadDeviceInfoCmd
    {
        private IObservable<DeviceInfo> _observable;

        public IObservable<DeviceInfo> Execute(IBluetoothDevice device)
        {
            return _observable = this.EnqueueAndSubscribeForMessages<DeviceInfo>(
                device,
                (msg, obs) =>
                {
                    switch (msg)
                    {
                        case DeviceInfo info:
                            // A major version below 1 or build 3864 forces Bootloader to 3
                            // whatever the device reported; otherwise a zero Bootloader becomes 4.
                            // For example, Major 0 gives 3, while Major 2, Build 100 and
                            // Bootloader 0 gives 4, and Bootloader 5 on that build stays 5.
                            if (info.Major < 1 || info.Build == 3864)
                            {
                                info.Bootloader = 3;
                            }
                            else if (info.Bootloader == 0)
                            {
                                info.Bootloader = 4;
                            }

                            if (info.Softdevice == 0)
                            {
                                // A zero Softdevice becomes 0x100 (256), and non-zero values are
                                // kept.
                                info.Softdevice = 0x100;
                            }

                            // The device keeps what was read, so its public key serves the
                            // encrypted commands.
                            device.DeviceInfo = info;
                            obs.Respond(info);
                            break;

                        case CommandResponse rsp
                            when rsp.Status == CommandResponse.Types.Status.Error:
                            obs.OnError(new Exception("Could not read device info"));
                            break;

                        default:
                            // Any other message fails the read, including a CommandResponse whose
                            // status is not Error, because the guard above only matches Error.
                            obs.OnError(new Exception(msg.ToString()));
                            break;
                    }
                }, CommandPriority.First);
        }

        protected override IObservable<DeviceInfo> Run(IBluetoothDevice device)
        {
            var msg = new ReadRequest
            {
                Type = MessageType.DeviceInfo
            };
            Send(() => device.SendDuoAsync(MessageSerializer.WrapAndSerialize(msg)));
            return _observable;
        }
    }
}
