/*
 * Runs a device test of the chosen type and completes once the request has been handed to the
 * device, without waiting for any reply. Execute publishes an observable tied to the private Sent
 * event and queues the command. Run connects it, starts the encrypted send and raises Sent, which
 * yields one Unit and then completes.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using TalviRa.Protocol;

namespace TalviRa.BluetoothSDK.Commands.Duo
{
    internal class ExecuteDeviceTestCmd : BluetoothCommand<Unit>, IExecuteDeviceTestCmd
    {
        private IConnectableObservable<Unit> _hotObservable;
        private TestRequest.Types.TestType _type;

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
            {
                // Take(1) ends the subscription after the first Sent, and disposing the wrapper
                // unhooks the event handler.
                return Disposable.Create(
                    Observable.FromEventPattern(handler => Sent += handler, handler => Sent -= handler)
                    .Take(1)
                    .Select(_ => Unit.Default)
                    .Subscribe(obs).Dispose
                );
            }).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }

        public IExecuteDeviceTestCmd SetTestType(TestRequest.Types.TestType type)
        {
            _type = type;
            return this;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            // Must happen before Sent is raised below, or the event would fire with no handler and
            // the observable would never emit.
            _hotObservable?.Connect();

            // Not awaited, so Sent fires as soon as the send has started.
            device.SendDuoEncryptedAsync(new TestRequest
            {
                Type = _type
            });
            Sent?.Invoke(this, null);

            return _hotObservable;
        }

        private event EventHandler Sent;
    }
}
