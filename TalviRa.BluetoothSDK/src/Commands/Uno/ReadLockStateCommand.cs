/*
 * Reads the lock's current state once and exposes it as an observable. Subscribing attaches a
 * handler to the private OnState event and enqueues this command at low priority. Run sends an
 * encrypted v2 state request, HandleMessage raises OnState with the reply, and the handler emits
 * that state and ends the sequence, which the Do step turns into Complete. Errors in the sequence
 * go to Fail, and disposing the subscription detaches the handler.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Commands.Uno
{
    class ReadLockStateCommand : BluetoothCommand, IReadLockStateCmd
    {
        event EventHandler<LockState> OnState;

        public IObservable<LockState> Execute(IBluetoothDevice device) =>
            System.Reactive.Linq.Observable.Create<LockState>(obs => {
                // Emits only the first state, then completes.
                EventHandler<LockState> handler = (sender, e) => {
                    obs.OnNext(e);
                    obs.OnCompleted();
                };
                OnState += handler;
                // Each subscription enqueues the same command again.
                device.EnqueueCommand(this, CommandPriority.Low);
                return () => OnState -= handler;
            }).Do(_ => {}, Fail, Complete);

        /// <summary>
        /// Locked reads as Secure, Unlocked as Unsecure.
        /// </summary>
        IObservable<TalviRa.Enums.LockState> IObservableBleCmd<TalviRa.Enums.LockState>.Execute(IBluetoothDevice device) =>
            Execute(device).Select(state => state == LockState.Locked ? TalviRa.Enums.LockState.Secure : TalviRa.Enums.LockState.Unsecure);

        protected override async Task Run()
        {
            var message = new LockStateRequestMessage(Session.ToProtocolV2());
            await Device.SendEncryptedMessageAsync(message, Session);
        }

        protected override void HandleMessage(IMessage message)
        {
            if (message is LockStateResponseMessage lockStateResponse)
            {
                Logger.Info($"{Device?.ManufacturerID} Current state {lockStateResponse.CurrentState}");
                // This does not complete the command itself; completion comes through the
                // observable.
                OnState?.Invoke(this, lockStateResponse.CurrentState);
            }
        }
    }
}
