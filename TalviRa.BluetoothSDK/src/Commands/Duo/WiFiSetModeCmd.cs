/*
 * Sets the Wi-Fi mode of a Duo device and completes when the device confirms. Execute publishes an
 * observable that listens for command responses and queues the command. Run connects it and sends
 * an encrypted WiFiSetMode. A success CommandResponse completes the observable, and a send failure
 * or an error from the message stream ends it with an error.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class WiFiSetModeCmd : BluetoothCommand<Unit>, IWiFiSetModeCmd
    {
        private IConnectableObservable<Unit> _hotObservable;
        /// <summary>
        /// Passed to the device unchanged; this class does no range check on it.
        /// </summary>
        private int _mode;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                SendFailed = obs.OnError;
                return Disposable.Create(
                    device
                        .ReceiveMessages(this)
                        .Subscribe(msg =>
                        {
                            if (msg is CommandResponse rsp)
                            {
                                // Other statuses are failed by ReceiveMessages' general handler.
                                if (rsp.Status == CommandResponse.Types.Status.Success)
                                {
                                    obs.OnCompleted();
                                }
                            }
                        }, obs.OnError).Dispose
                );
            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }


        /// <summary>
        /// Only stores the value, which Run reads when it builds the message, so it must be set
        /// before the command runs.
        /// </summary>
        public IWiFiSetModeCmd Mode(int mode)
        {
            _mode = mode;
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            _hotObservable?.Connect();
            Send(() => device.SendDuoEncryptedAsync(new WiFiSetMode
            {
                Mode = _mode,
            }));
            return _hotObservable;
        }
    }
}
