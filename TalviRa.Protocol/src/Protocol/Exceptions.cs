/*
 * Two exception types report messages the protocol cannot handle: one is keyed by a CLR type that
 * has no corresponding MessageType, the other by a MessageType value that is not supported. Both
 * follow the usual constructor set, including the serialization constructor.
 */
using System;
using System.Runtime.Serialization;

namespace TalviRa.Protocol
{
    #region Exceptions
    public class UnsupportedMessageException : Exception
    {
        public UnsupportedMessageException()
        {
        }
        /// <summary>
        /// The message uses only the short type name, without its namespace.
        /// </summary>
        public UnsupportedMessageException(Type type) : base("Type '" + type.Name + "' does not have a corresponding MessageType")
        {
        }
        public UnsupportedMessageException(string message) : base(message)
        {
        }

        public UnsupportedMessageException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UnsupportedMessageException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    public class UnsupportedMessageTypeException : Exception
    {
        public UnsupportedMessageTypeException()
        {
        }

        /// <summary>
        /// string.Format uses the enum's ToString, so a value without a defined name appears as its
        /// number.
        /// </summary>
        public UnsupportedMessageTypeException(MessageType type) : base(string.Format("Type '{0}' is not supported", type))
        {
        }

        public UnsupportedMessageTypeException(string message) : base(message)
        {
        }

        public UnsupportedMessageTypeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UnsupportedMessageTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    #endregion
}
