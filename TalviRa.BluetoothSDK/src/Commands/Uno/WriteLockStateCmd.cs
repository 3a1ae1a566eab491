/*
 * Locks or unlocks an Uno device with an encrypted LockUnlockStateMessage. SetDesiredState maps
 * Secure to Lock and every other state to Unlock; Run builds the message with a protocol chosen by
 * the application version and sends it. The command completes only when HandleMessage sees a
 * successful CommandResponseMessage. The angle target and the sample stream both throw
 * NotSupportedException, so only the message path is available.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;
using Math = System.Math;

namespace TalviRa.BluetoothSDK.Commands.Uno
{
    internal class WriteLockStateCmd : BluetoothCommand, IWriteLockStateCmd
    {
        private const uint MinimumProtocolV2SupportVersion = 94;
        
        public LockOperation Operation { get; private set; }
        public TalviRa.Enums.LockState State { get; private set; }

        /// <summary>
        /// Secure locks, any other state unlocks.
        /// </summary>
        public IWriteLockStateCmd SetDesiredState(TalviRa.Enums.LockState state)
        {
            State = state;
            return Init(state == TalviRa.Enums.LockState.Secure ? LockOperation.Lock : LockOperation.Unlock);
        }

        public IWriteLockStateCmd Init(LockOperation operation)
        {
            Operation = operation;
            return this;
        }

        /// <summary>
        /// Uno has no precise angle move.
        /// </summary>
        public IWriteLockStateCmd Init(int angle) => throw new NotSupportedException();
        
        /// <summary>
        /// Uno sends no stream of angle samples; callers have to rely on command completion
        /// instead.
        /// </summary>
        public IObservable<(int, int)> Execute(IBluetoothDevice device) => throw new NotSupportedException();

        protected override async Task Run()
        {
            var protocol = GetProtocol(this.Device, this.Session);
            var message = new LockUnlockStateMessage(protocol, this.Operation);
            Logger.Verbose($"Sending lock command: {this.Operation}");

            var success = await this.Device.SendEncryptedMessageAsync(message, this.Session);
            // A failed send is only logged; the command is not failed here and stays pending
            // unless a response arrives.
            if (!success)
            {
                Logger.Warn("Unable to send lock state command");
            }
        }

        protected override void HandleMessage(IMessage message)
        {
            Logger.Debug($"Handling: {message}");
            if (message is CommandResponseMessage commandResponseMessage && commandResponseMessage.Status == CommandResponseStatus.Success)
            {
                this.Complete();
            }
        }

        /// <summary>
        /// The same version rule applies: 94 or higher uses v2, and a null DeviceInfo falls back to
        /// v1.
        /// </summary>
        private static IProtocol GetProtocol(IBluetoothDevice device, IBluetoothSession session)
        {
            if (device.DeviceInfo?.Version.Application >= MinimumProtocolV2SupportVersion)
            {
                return session.ToProtocolV2();
            }

            return session.ToProtocolV1();
        }
    }
}
