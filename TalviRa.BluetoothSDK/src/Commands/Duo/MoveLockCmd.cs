/*
 * Turns a Duo lock to an angle and streams its live position until the move is reported done.
 * SetAngle scales and stores the target, Execute queues the command with a message handler, and
 * Run sends an encrypted MoveLock. Each LockLiveState yields a (Position, ActualPosition) pair. A
 * success CommandResponse or a ReadLockState completes the stream.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class MoveLockCmd : BluetoothCommand<(int Position, int ActualPosition)>, IMoveLockCmd
    {
        private IObservable<(int, int)> _hotObservable;
        private int _angle;
        private bool _isRelative;

        public IMoveLockCmd SetAngle(int angle, bool isRelative = false)
        {
            // The input is divided by 0.779 and truncated toward zero: 90 gives 115.53, stored as
            // 115, and -10 gives -12.84, stored as -12.
            _angle = (int) (angle / 0.779);
            _isRelative = isRelative;
            return this;
        }

        public IObservable<(int Position, int ActualPosition)> Execute(IBluetoothDevice device)
        {
            return _hotObservable = this.EnqueueAndSubscribeForMessages<(int Position, int ActualPosition)>(
                device,
                (msg, obs) =>
                {
                    switch (msg)
                    {
                        case CommandResponse rsp when rsp.Status == CommandResponse.Types.Status.Success:
                        // Shares the completion with a success response; any other message that
                        // matches no case is ignored here.
                        case ReadLockState _:
                            obs.OnCompleted();
                            break;

                        case LockLiveState s:
                            // Values are passed on as received, so SetAngle's scaling is not
                            // undone, and Current is cast to int.
                            obs.OnNext((s.Angle, (int)s.Current));
                            break;
                    }
                });
        }

        protected override IObservable<(int Position, int ActualPosition)> Run(IBluetoothDevice device)
        {
            var msg = new MoveLock
            {
                Angle = _angle,
                IsRelative = _isRelative,
            };
            Send(() => device.SendDuoEncryptedAsync(msg));
            return _hotObservable;
        }
    }
}
