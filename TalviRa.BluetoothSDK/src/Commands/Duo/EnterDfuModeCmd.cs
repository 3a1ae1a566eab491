/*
 * Asks a Duo device to enter DFU mode and reports the outcome as an observable that completes when
 * the device disconnects. Execute builds a published (hot) observable, queues the command on the
 * device and returns it. Run later connects that observable and sends the request. The factory
 * path sends a raw string, and the normal path sends a wrapped EnterDfuMode message. A non-success
 * CommandResponse fails the observable, while a success response emits nothing.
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
    internal class EnterDfuModeCmd : BluetoothCommand<Unit>, IEnterDfuModeCmd
    {
        /// <summary>
        /// Set by Execute and connected by Run, so Execute must come before Run for Run to have
        /// anything to connect or return.
        /// </summary>
        private IConnectableObservable<Unit> _hotObservable;

        public bool IsFromFactory { get; private set; }

        public IEnterDfuModeCmd SetFromFactory(bool isFromFactory = false)
        {
            IsFromFactory = isFromFactory;
            return this;
        }

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                SendFailed = obs.OnError;
                // Take(1) turns the first disconnect into completion, and the empty OnNext means
                // no value is ever emitted; a success response alone does not finish the command.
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

                // Unsubscribes both the disconnect and message listeners when the connection is
                // disposed.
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
            // Connecting before Send starts listening first, so a reply or disconnect that follows
            // the send is not missed.
            _hotObservable?.Connect();

            if (IsFromFactory)
            {
                Logger?.Debug("Sending enter DFU for factory");
                // The factory path sends the raw string through SendDuoAsync, neither wrapped as a
                // protobuf message nor encrypted.
                Send(() => device.SendDuoAsync("ru"));
            }
            else
            {
                Logger?.Debug("Sending enter DFU");
				Send(() => device.SendDuoAsync(MessageSerializer.WrapAndSerialize(new EnterDfuMode())));
            }
            return _hotObservable;
        }
    }
}
