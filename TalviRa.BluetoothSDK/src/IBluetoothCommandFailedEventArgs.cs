/*
 * Declares failure event data that carries only a message string.
 */
namespace TalviRa.BluetoothSDK
{
    public interface IBluetoothCommandFailedEventArgs
    {
        string Message { get; }
    }
}
