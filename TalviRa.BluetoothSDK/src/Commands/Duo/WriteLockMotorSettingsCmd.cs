/*
 * Writes LockMotorSettings to a Duo device as a low-priority queued command and reports the
 * device's CommandResponse. A successful status completes the observable; any other status errors
 * with a CommandException that holds the response text. Execute builds a published observable and
 * enqueues the command. Run connects it before sending, so the reply listener and the SendFailed
 * hook are in place first.
 */
using TalviRa.App.Utils;
using TalviRa.BluetoothSDK.Commands;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;
using Google.Protobuf;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    class WriteLockMotorSettingsCmd : BluetoothCommand<Unit>, IWriteLockMotorSettingsCmd
    {
        /// <summary>
        /// The observable is published, so the ReceiveMessages subscription starts only at Connect,
        /// and subscribers that attach after the response arrives miss it.
        /// </summary>
        IConnectableObservable<Unit>? _hotObservable;
        private LockMotorSettings _settings = null!;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
             {
                 SendFailed = obs.OnError;
                 return Disposable.Create(device.ReceiveMessages(this).Subscribe(msg =>
                 {
                     if (msg is CommandResponse response)
                     {
                         if (response.Status == CommandResponse.Types.Status.Success)
                             obs.OnCompleted();
                         else
                             obs.OnError(new CommandException(response.ToString()));
                     }
                 }).Dispose);
             }).Publish();

            device.EnqueueCommand(this, CommandPriority.Low);

            return _hotObservable;
        }

        public IWriteLockMotorSettingsCmd SetSettings(LockMotorSettings settings)
        {
            _settings = settings;
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            _hotObservable?.Connect();

            Send(() => device.SendDuoEncryptedAsync(_settings));

            return _hotObservable!;
        }
    }
}
