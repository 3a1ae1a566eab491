using System;

namespace TalviRa.Messages.Exceptions
{
    /// <summary>
    /// An encrypted message arrived, but the sender's public key is not known.
    /// </summary>
    public class MissingPublicKeyException : Exception
    {
        public MissingPublicKeyException()
        {
        }
    }
}
