/*
 * Drives a Duo lock motor with a text "ma" command and streams (angle, current) samples while the
 * motor moves. Callers choose the operation with SetDesiredState or Init(LockOperation); for a
 * precise move they also give a target with Init(int). Run turns these into the command. Execute
 * emits a sample for each status line that matches, and it completes when a line reports the motor
 * stopped after an earlier line reported it moving. Angles are converted to and from device units
 * with the factor 0.779.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TalviRa.BluetoothSDK.Exceptions;
using TalviRa.BluetoothSDK.Extensions;
using TalviRa.Messages;
using TalviRa.Messages.Abstractions;
using TalviRa.Messages.Enumerations;
using TalviRa.Messages.Protocols;
using Math = System.Math;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class WriteLockStateCmd : BluetoothCommand, IWriteLockStateCmd
    {
        /// <summary>
        /// The motor field is 0, 1 or 2; 1 and 2 mean the motor is moving.
        /// </summary>
        private static readonly Regex _pattern = new Regex(@"A:(?<angle>-?\d+);M:(?<motor>[012]);C:(?<current>\d+)");

        public LockOperation Operation { get; private set; }
        public int Angle { get; private set; }
        public TalviRa.Enums.LockState State { get; private set; }

        /// <summary>
        /// Secure locks, any other state unlocks.
        /// </summary>
        public IWriteLockStateCmd SetDesiredState(TalviRa.Enums.LockState state)
        {
            this.State = state;
            return Init(state == TalviRa.Enums.LockState.Secure ? LockOperation.Lock : LockOperation.Unlock);
        }

        public IWriteLockStateCmd Init(LockOperation operation)
        {
            this.Operation = operation;
            return this;
        }

        public IWriteLockStateCmd Init(int angle)
        {
            this.Angle = angle;
            return this;
        }

        public IObservable<(int, int)> Execute(
            IBluetoothDevice device)
        {
            return Observable.Create<(int, int)>(obs =>
            {
                if (device.Peripheral == null)
                {
                    obs.OnError(new PeripheralMissingException(device.ManufacturerID));
                    return Disposable.Empty;
                }

                // This flag keeps an idle line that arrives before the motor starts from ending
                // the stream early.
                var hasStarted = false;
                var observer = device.Peripheral.ReceiveDuoText().Subscribe(text =>
                {
                    var match = _pattern.Match(text);
                    if (match.Success)
                    {
                        // Unlike the debug reading, this angle is rounded: raw 116 times 0.779 is
                        // 90.364, which becomes 90.
                        var angle = (int) Math.Round(ParsingHelpers.ParseNumber(match.Groups["angle"].Value) * 0.779);
                        var current = ParsingHelpers.ParseNumber(match.Groups["current"].Value);
                        obs.OnNext((angle, current));

                        var motor = match.Groups["motor"].Value;
                        var isMoving = motor == "1" || motor == "2";
                        // The check runs before hasStarted is updated, so the first moving line
                        // cannot complete the stream. With M:0, M:1, M:1, M:0 the stream completes
                        // on the fourth line.
                        if (!isMoving && hasStarted)
                        {
                            obs.OnCompleted();
                        }

                        hasStarted |= isMoving;
                    }
                    else
                    {
                        // A line that does not match is only warned about; the stream keeps
                        // waiting.
                        Logger.Warn($"Could not parse {text}");
                    }
                });

                device.EnqueueCommand(this, CommandPriority.Low);

                return Disposable.Create(() =>
                {
                    observer?.Dispose();
                });
            }).Do(angle => Logger.Verbose($"Angle is {angle}"), Fail, Complete);
        }

        protected override async Task Run()
        {
            string command;
            
            if (this.Operation != LockOperation.Precise)
            {
                // Lock sends "ma-90" and Unlock sends "ma+90"; Angle is ignored for these
                // operations.
                command = $"ma{(this.Operation == LockOperation.Lock ? "-" : "+")}90";
            }
            else
            {
                // The target is converted back to device units and rounded, and the "+0;-#" format
                // always writes a sign: Angle 70 gives 89.86, then 90, then "ma+90"; -70 gives
                // "ma-90"; 0 gives "ma+0". Math.Round on a double rounds halves to the even
                // number.
                command = $"ma{Math.Round(this.Angle / .779):+0;-#}";
            }
            
            Logger.Debug($"Going to angle {command}");

            await this.Device.SendDuoAsync(command);
        }
    }
}
