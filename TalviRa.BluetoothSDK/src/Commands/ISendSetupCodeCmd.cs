/*
 * Declares a bool-valued command configured with a setup code given as bytes.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface ISendSetupCodeCmd : IObservableBleCmd<bool>
    {
        ISendSetupCodeCmd SetCode(byte[] code);
    }
}
