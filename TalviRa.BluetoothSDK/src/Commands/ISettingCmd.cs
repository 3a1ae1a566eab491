/*
 * Declares a command yielding bytes, configured with a parameter, a write flag that defaults to
 * true and an optional value that defaults to null.
 */
using TalviRa.Messages.Enumerations;
using System.Reactive;

namespace TalviRa.BluetoothSDK.Commands
{
    public interface ISettingCmd : IObservableBleCmd<byte[]>
    {
        ISettingCmd SetParameter(ConfigurationParameter parameter);
        ISettingCmd IsWrite(bool isWrite = true);
        ISettingCmd SetValue(byte[] value = null);
    }
}
