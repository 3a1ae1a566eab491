/*
 * Failure event data for a command response the lock rejected. Status and Message are derived from
 * the wrapped response, and Message names the status.
 */
using TalviRa.Messages;
using TalviRa.Messages.Enumerations;

namespace TalviRa.BluetoothSDK.Events
{
    public class BluetoothCommandResponseFailedEventArgs : IBluetoothCommandFailedEventArgs
    {
        public BluetoothCommandResponseFailedEventArgs(CommandResponseMessage message)
        {
            CommandResponse = message;
        }

        public string Message => $"Command response failure with status: {Status}";
        public CommandResponseMessage CommandResponse { get; }
        public CommandResponseStatus Status => CommandResponse.Status;

    }
}
