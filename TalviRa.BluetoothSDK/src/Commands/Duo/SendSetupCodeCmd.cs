/*
 * Sends a setup code to a Duo device and reports whether it was accepted. SetCode must be called
 * before the command runs. Execute publishes an observable that listens for command responses and
 * queues the command. Run checks the code, connects and sends the encrypted SetupCode. Success
 * yields true and Fail yields false, each followed by completion. Any other status or a failed
 * send ends in an error.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Google.Protobuf;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class SendSetupCodeCmd : BluetoothCommand<bool>, ISendSetupCodeCmd
    {
        /// <summary>
        /// Holds the caller's array by reference, so changes to it before Run reach the device;
        /// ByteString.CopyFrom takes a copy when Run builds the message.
        /// </summary>
        private byte[] _code;
        private IConnectableObservable<bool> _hotObservable;

        public IObservable<bool> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<bool>(obs =>
            {
                SendFailed = obs.OnError;
                return Disposable.Create(
                    device.ReceiveMessages(this)
                        .Subscribe(message =>
                        {
                            // Only CommandResponse messages are handled; anything else is ignored
                            // and the observable keeps waiting.
                            switch (message)
                            {
                                case CommandResponse rsp:

                                    switch (rsp.Status)
                                    {
                                        case CommandResponse.Types.Status.Success:
                                            obs.OnNext(true);
                                            obs.OnCompleted();
                                            break;

                                        case CommandResponse.Types.Status.Fail:
                                            obs.OnNext(false);
                                            obs.OnCompleted();
                                            break;

                                        default:
                                            obs.OnError(new Exception(rsp.ToString()));
                                            break;
                                    }

                                    break;
                            }
                        }).Dispose
                );
            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }


        public ISendSetupCodeCmd SetCode(byte[] code)
        {
            _code = code;
            return this;
        }

        protected override IObservable<bool> Run(IBluetoothDevice device)
        {
            // Checked before Connect, so a missing code throws from Run without the response
            // listener ever starting.
            if (_code == null)
            {
                throw new Exception(
                    "Setup code is null. You should call 'SetCode' before executing this command"
                );
            }

            _hotObservable?.Connect();

            var msg = new SetupCode
            {
                Code = ByteString.CopyFrom(_code)
            };
            // Sent under public key id 10 instead of the session's key id.
            Send(() => device.SendDuoEncryptedAsync(msg, 10));
            return _hotObservable;
        }
    }
}
