/*
 * Sends an encrypted FactoryReset to a Duo device. Execute publishes an observable that listens
 * for disconnects and command responses, then queues the command; Run connects it and sends. The
 * observable completes on the first disconnect. It errors on a failed send, a non-success
 * CommandResponse or an error from the disconnect stream.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalviRa.BluetoothSDK.Commands.Duo;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class FactoryResetCmd : BluetoothCommand<Unit>, IFactoryResetCmd
    {
        private System.Reactive.Subjects.IConnectableObservable<Unit> _hotObservable;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                // Send failures are routed into this subscriber, so they surface as OnError of the
                // returned observable.
                SendFailed = obs.OnError;

                // The first disconnect event completes the observable; no value is emitted before
                // that.
                var receiver = device.OnDisconnected.Take(1).Subscribe(_ => { }, obs.OnError, obs.OnCompleted);
                var msgReceiver = device.ReceiveMessages(this).Subscribe(msg =>
                {
                    if (msg is CommandResponse rsp)
                    {
                        if (rsp.Status != CommandResponse.Types.Status.Success)
                        {
                            obs.OnError(new CommandException($"Failed to enter DFU mode. {rsp.Status}"));
                        }
                    }
                });

                return Disposable.Create(() =>
                {
                    receiver.Dispose();
                    msgReceiver.Dispose();
                });

            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            // Connect precedes Send so the listeners are in place before the device can answer.
            _hotObservable?.Connect();
            Send(() => device.SendDuoEncryptedAsync(new FactoryReset()));
            return _hotObservable;
        }
    }
}
