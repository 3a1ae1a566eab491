/*
 * Exception type for a missing lock public key, with the usual four exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace TalviRa.BluetoothSDK
{
    [Serializable]
    public class MissingLockPublicKeyException : Exception
    {
        public MissingLockPublicKeyException()
        {
        }

        public MissingLockPublicKeyException(string message) : base(message)
        {
        }

        public MissingLockPublicKeyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// The protected constructor lets this [Serializable] exception be rebuilt from serialized
        /// data.
        /// </summary>
        protected MissingLockPublicKeyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
