using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    /// <summary>
    /// Makes the lock show itself.
    /// </summary>
    public interface IIdentifyAccessoryCmd : IObservableBleCmd<Unit>
    {
    }
}
