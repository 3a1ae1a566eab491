/*
 * Sends an encrypted Reboot to a Duo device. Execute publishes an observable that watches
 * disconnects and command responses, then queues the command; Run connects it and sends. The first
 * disconnect completes the observable. A failed send or a non-success CommandResponse ends it with
 * an error.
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
    internal class RebootCmd : BluetoothCommand<Unit>, IRebootCmd
    {
        private IConnectableObservable<Unit> _hotObservable;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                SendFailed = obs.OnError;
                // Completion comes only from this first disconnect; a success response emits
                // nothing.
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
            // Connects first so the listeners exist before the request goes out.
            _hotObservable?.Connect();
            Send(() => device.SendDuoEncryptedAsync(new Reboot()));
            return _hotObservable;
        }
    }
}
