/*
 * Writes a move profile to a Duo device as a low-priority queued command, with one instruction for
 * the secure state and one for the unsecure state. SetMoveInstruction fills the two fields, and
 * Execute builds a published observable and enqueues the command. Run connects that observable,
 * packs both instructions into a MoveProfile and sends it encrypted. The observable completes on a
 * successful CommandResponse and forwards errors from the message stream.
 */
using TalviRa.BluetoothSDK.Commands;
using TalviRa.Enums;
using TalviRa.Protocol;
using Google.Protobuf;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static TalviRa.Protocol.MoveProfile.Types;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    class WriteMoveProfileCmd : BluetoothCommand<Unit>, IWriteMoveProfileCmd
    {
        IConnectableObservable<Unit>? _hotObservable;

        MoveInstruction _secureInstruction;
        MoveInstruction _unsecureInstruction;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
             {
                 SendFailed = obs.OnError;
                 // Other statuses are failed by ReceiveMessages' general handler.
                 return Disposable.Create(device.ReceiveMessages(this).Subscribe(msg =>
                 {
                     if (msg is CommandResponse response && 
                            response.Status == CommandResponse.Types.Status.Success)
                     {
                        obs.OnCompleted();
                     }
                 }, obs.OnError).Dispose);
             }).Publish();

            device.EnqueueCommand(this, CommandPriority.Low);

            return _hotObservable;
        }

        /// <summary>
        /// LockState values other than Secure and Unsecure are ignored, and calling twice for the
        /// same state keeps the last instruction.
        /// </summary>
        public IWriteMoveProfileCmd SetMoveInstruction(LockState state, MoveInstruction instruction)
        {
            switch (state) 
            { 
                case LockState.Secure:
                    _secureInstruction = instruction;
                    break;

                case LockState.Unsecure:
                    _unsecureInstruction = instruction;
                    break;
            }
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            _hotObservable?.Connect();

            // The profile is built at Run time, so instructions set after Execute but before the
            // command runs are still sent.
            var rawData = new MoveProfile
            {
                SecureInstruction = _secureInstruction,
                UnsecureInstruction = _unsecureInstruction
            };

            Send(() => device.SendDuoEncryptedAsync(rawData));

            return _hotObservable!;
        }
    }
}
