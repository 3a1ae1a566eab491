/*
 * Exception for a peripheral that cannot be found. Its string constructors take a manufacturer ID,
 * not a message, and build the message text from that ID.
 */
using System;

namespace TalviRa.BluetoothSDK.Exceptions
{
    public class PeripheralMissingException : Exception
    {
        public PeripheralMissingException()
        {
        }

        public PeripheralMissingException(string manufacturerID)
            : base(CreateMessage(manufacturerID))
        {
        }

        public PeripheralMissingException(string manufacturerID, Exception innerException)
            : base(CreateMessage(manufacturerID), innerException)
        {
        }

        private static string CreateMessage(string manufacturerID)
        {
            return $"Peripheral not found for {manufacturerID}";
        }
    }
}
