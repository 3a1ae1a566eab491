/*
 * Declares a Unit command configured with the type of device test to run.
 */
using TalviRa.Protocol;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface IExecuteDeviceTestCmd :
         IObservableBleCmd<Unit>
    {
        IExecuteDeviceTestCmd SetTestType(TestRequest.Types.TestType type);
    }
}
