using TalviRa.BluetoothSDK.Commands;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK
{
    /// <summary>
    /// Builds commands specific to each device type. Callers configure the command through its
    /// fluent setters and then execute it.
    /// </summary>
    public interface IBleCommandFactory
    {
        /// <summary>
        /// Creates a command to perform an operation to a BLE device
        /// </summary>
        /// <typeparam name="TBleCommand">Which BLE command is going to create and configure</typeparam>
        /// <returns>A concrete implementation of <see cref="TBleCommand"/>, if exist</returns>
        TBleCommand Create<TBleCommand>(FridayDeviceType deviceType) where TBleCommand : IBluetoothCommand;

        /// <summary>
        /// Generic read and write commands carry the message type as T.
        /// </summary>
        IReadCmd<T> CreateRead<T>(FridayDeviceType deviceType);
        IWriteCmd<T> CreateWrite<T>(FridayDeviceType deviceType);
    }
}
