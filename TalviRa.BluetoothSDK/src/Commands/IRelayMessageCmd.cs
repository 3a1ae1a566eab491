/*
 * Declares a Unit command configured with an async byte source and an async callback that takes
 * device bytes and returns a bool.
 */
using System;
using System.Reactive;
using System.Threading.Tasks;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IRelayMessageCmd : IObservableBleCmd<Unit>
    {
        IRelayMessageCmd SetDataSource(Func<Task<byte[]>> getData);
        IRelayMessageCmd OnDataFromDevice(Func<byte[], Task<bool>> relay);
    }
}
