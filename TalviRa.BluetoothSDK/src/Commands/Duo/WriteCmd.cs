/*
 * Sends any protobuf message to a Duo device as a queued command whose observable completes on a
 * successful CommandResponse. SetMessage stores the message. Execute then passes the command and a
 * reply handler to EnqueueAndSubscribeForMessages at low priority. Run validates the message and
 * sends it encrypted. Execute must come before Run, because Run returns the observable that
 * Execute stored.
 */
using TalviRa.App.Utils;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Protocol;
using Google.Protobuf;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    class WriteCmd<T> : BluetoothCommand<Unit>, IWriteCmd<T>
    {
        T _message;
        IObservable<Unit>? _observable;

        public IWriteCmd<T> SetMessage(T message)
        {
            _message = message;
            return this;
        }


        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _observable = this.EnqueueAndSubscribeForMessages<Unit>(device, (msg, observer) =>
            {
                // This handler ignores failed statuses and all other message types.
                if (msg is CommandResponse response && response.Status == CommandResponse.Types.Status.Success)
                    observer.OnCompleted();
            }, CommandPriority.Low);

            return _observable;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            if (_message == null)
                throw new Exception("Message is not provided");

            // The check happens here rather than in SetMessage because T has no constraint.
            if (!(_message is IMessage msg))
                throw new Exception($"Message is not a valid type {_message.GetType().Name}. Must be an instance of {typeof(IMessage).Name}");

            Send(() => device.SendDuoEncryptedAsync(msg));

            return _observable!;
        }
    }
}
