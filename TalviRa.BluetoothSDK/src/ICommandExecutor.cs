/*
 * Declares an executor holding a settable session, accepting commands with a priority (Low by
 * default) and clearable.
 */
namespace TalviRa.BluetoothSDK
{
    public interface ICommandExecutor
    {
        IBluetoothSession Session { get; set; }

        void Enqueue(IBluetoothCommand command, CommandPriority priority = CommandPriority.Low);

        void Clear();
    }
}
