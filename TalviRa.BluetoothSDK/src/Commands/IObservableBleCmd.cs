/*
 * Extends the base command with an Execute that returns an observable of T.
 */
using TalviRa.BluetoothSDK.Commands;
using System;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IObservableBleCmd<T> : IBluetoothCommand
    {
        IObservable<T> Execute(IBluetoothDevice device);
    }
}
