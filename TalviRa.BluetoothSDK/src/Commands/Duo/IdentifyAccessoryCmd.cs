/*
 * Execute builds a published stream that listens for this command's messages, then enqueues the
 * command on the device; the device's queue later calls Run, which connects that stream and sends
 * an encrypted Identify message. All subscribers share the one receiver created when Run connects.
 * Send failures and receive errors both reach subscribers as errors.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    /// <summary>
    /// Makes the lock identify itself and completes on a success response.
    /// </summary>
    internal class IdentifyAccessoryCmd : BluetoothCommand<Unit>, IIdentifyAccessoryCmd
    {
        private System.Reactive.Subjects.IConnectableObservable<Unit> _hotObservable;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                // Assigned only when Connect in Run subscribes, so a failed send errors this
                // stream's observer.
                SendFailed = obs.OnError;
                return Disposable.Create(
                    device.ReceiveMessages(this)
                        .Subscribe(msg =>
                        {
                            // Messages that are not CommandResponse are ignored by this handler.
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

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            // Connect before sending so the response cannot arrive unobserved.
            _hotObservable?.Connect();
            Send(() => device.SendDuoEncryptedAsync(new Identify()));
            return _hotObservable;
        }
    }
}
