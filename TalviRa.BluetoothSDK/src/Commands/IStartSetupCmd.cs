/*
 * Declares a Unit command configured with the app public key and a HomeKit flag.
 */
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IStartSetupCmd :
         IObservableBleCmd<Unit>
    {
        IStartSetupCmd SetAppPublicKey(byte[] publicKey);
        IStartSetupCmd IsHomeKit(bool isHomeKit);
    }
}
