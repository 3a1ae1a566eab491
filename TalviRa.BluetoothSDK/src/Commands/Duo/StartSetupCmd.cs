/*
 * Starts setup on a Duo device by sending the app's public key, and completes when the device
 * accepts. Execute publishes an observable and queues the command at CommandPriority.High. Run
 * connects the observable and sends a wrapped, unencrypted StartSetup. A Fail response becomes a
 * DeviceNotInSetupModeException carrying the device's manufacturer ID. Other non-success statuses
 * are ignored here.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Google.Protobuf;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class StartSetupCmd : BluetoothCommand<Unit>, IStartSetupCmd
    {
        private IConnectableObservable<Unit> _hotObservable;
        private byte[] _publicKey;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                SendFailed = obs.OnError;
                // Checked when the published observable is connected; a missing key ends it with
                // an error, and no message listener is created.
                if (_publicKey == null)
                {
                    obs.OnError(new Exception("SetAppPublicKey has not been called yet or is passed an null object"));
                    return Disposable.Empty;
                }

                return Disposable.Create(
                    device
                        .ReceiveMessages(this)
                        .Subscribe(msg =>
                        {
                            if (msg is CommandResponse rsp)
                            {
                                if (rsp.Status == CommandResponse.Types.Status.Success)
                                {
                                    obs.OnCompleted();
                                }
                                else if (rsp.Status == CommandResponse.Types.Status.Fail)
                                {
                                    obs.OnError(new DeviceNotInSetupModeException(device.ManufacturerID));
                                }
                            }
                        }, obs.OnError).Dispose
                );
            }).Publish();

            device.EnqueueCommand(this, CommandPriority.High);

            return _hotObservable;
        }

        public IStartSetupCmd IsHomeKit(bool isHomeKit)
        {
            return this;
        }

        /// <summary>
        /// Stores the array by reference; ByteString.CopyFrom copies it only when Run builds the
        /// message.
        /// </summary>
        public IStartSetupCmd SetAppPublicKey(byte[] publicKey)
        {
            _publicKey = publicKey;
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            _hotObservable?.Connect();

            var msg = new StartSetup
            {
                PublicKey = ByteString.CopyFrom(_publicKey)
            };
            Send(() => device.SendDuoAsync(MessageSerializer.WrapAndSerialize(msg)));
            return _hotObservable;
        }
    }
}
