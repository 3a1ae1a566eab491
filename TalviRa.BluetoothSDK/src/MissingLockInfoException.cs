/*
 * Exception type for missing lock information, with the usual four exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace TalviRa.BluetoothSDK
{
    [Serializable]
    public class MissingLockInfoException : Exception
    {
        public MissingLockInfoException()
        {
        }

        public MissingLockInfoException(string message) : base(message)
        {
        }

        public MissingLockInfoException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The protected constructor lets this [Serializable] exception be rebuilt from serialized
        /// data.
        /// </summary>
        protected MissingLockInfoException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
