using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands.Shared
{
    /// <summary>
    /// Relays raw data between a lock and another party: the data source's bytes go to the
    /// device, and what the device answers goes to the relay. It completes once the relay
    /// accepts an answer.
    /// </summary>
    public abstract class AbstractRelayMessageCmd : BluetoothCommand<Unit>, IRelayMessageCmd
    {
        private IConnectableObservable<Unit> _hotObservable;
        private Func<Task<byte[]>> _getData;
        private Func<byte[], Task<bool>> _relay;

        protected abstract IObservable<byte[]> Receive(IBluetoothDevice device);

        protected abstract void SendData(IBluetoothDevice device, byte[] data);

        public IRelayMessageCmd SetDataSource(Func<Task<byte[]>> getData)
        {
            _getData = getData;
            return this;
        }

        public IRelayMessageCmd OnDataFromDevice(Func<byte[], Task<bool>> relay)
        {
            _relay = relay;
            return this;
        }

        public IObservable<Unit> Execute(IBluetoothDevice device)
        {
            _hotObservable = Observable.Create<Unit>(obs =>
                Receive(device)
                    .SelectMany(data => _relay(data).ToObservable())
                    .Where(relayed => relayed)
                    .Subscribe(_ => obs.Respond(Unit.Default), obs.OnError)
            ).Publish();

            device.EnqueueCommand(this);

            return _hotObservable;
        }

        protected override IObservable<Unit> Run(IBluetoothDevice device)
        {
            // Listening starts before the data is sent, so the device's answer is not missed.
            _hotObservable?.Connect();

            _getData().ToObservable().Subscribe(data => SendData(device, data), ex => Fail(ex));

            return _hotObservable;
        }
    }
}
