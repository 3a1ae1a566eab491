/*
 * Declares a string-valued command initialised with a message string.
 */
namespace TalviRa.BluetoothSDK.Commands
{
    public interface IWriteRawCmd : IObservableBleCmd<string>
    {
        IWriteRawCmd Init(string message);
    }
}
