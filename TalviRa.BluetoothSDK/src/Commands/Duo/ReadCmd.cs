/*
 * Reads one message of type T from a Duo device. Run sends a ReadRequest whose type is derived
 * from T. The request is encrypted by default, or wrapped and sent plain when SendEncrypted(false)
 * was called. Execute publishes an observable that emits the first incoming T and completes, and
 * every other message goes to GeneralMessageHandler.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class ReadCmd<T> : BluetoothCommand<T>, IReadCmd<T>
    {
        private IConnectableObservable<T> _hotObservable;
        /// <summary>
        /// Defaults to true, so reads are encrypted unless SendEncrypted(false) is called before
        /// Run.
        /// </summary>
        private bool _encrypt = true;

        public IReadCmd<T> SendEncrypted(bool encrypt = true)
        {
            _encrypt = encrypt;
            return this;
        }

        public IObservable<T> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<T>(
            obs =>
            {
                SendFailed = obs.OnError;
                return Disposable.Create(
                    device.ReceiveMessages(this)
                        .Subscribe(msg =>
                        {
                            // Emits and completes on the first matching message; any later T
                            // reaching this subscriber is ignored because it has already
                            // completed.
                            if (msg is T typedMsg)
                            {
                                obs.OnNext(typedMsg);
                                obs.OnCompleted();
                                return;
                            }

                            this.GeneralMessageHandler(device, msg, obs);
                        }, obs.OnError).Dispose
                        );
            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }

        protected override IObservable<T> Run(IBluetoothDevice device)
        {
            _hotObservable?.Connect();

            var msg = new ReadRequest
            {
                Type = MessageSerializer.ConvertTypeToMessageType(typeof(T))
            };
            if (_encrypt)
            {
                Send(() => device.SendDuoEncryptedAsync(msg));
            }
            else
            {
                Send(() => device.SendDuoAsync(MessageSerializer.WrapAndSerialize(msg)));
            }

            return _hotObservable;
        }
    }
}
