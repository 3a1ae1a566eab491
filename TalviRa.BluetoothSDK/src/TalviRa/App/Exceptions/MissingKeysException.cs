/*
 * Thrown when keys are accessed but none are available. The bool constructor picks its message
 * from whether a user is logged in and stores that flag.
 */
using System;

namespace TalviRa.App.Exceptions
{
    public class MissingKeysException : Exception
    {
        public MissingKeysException()
        {
        }

        public MissingKeysException(string message)
            : base(message)
        {
        }

        public MissingKeysException(
            string message,
            Exception innerException)
            : base(message, innerException)
        {
        }

        public MissingKeysException(bool loggedIn) : base(loggedIn
            ? "User is logged in, but has no keys"
            : "User is not logged in, but keys was attempted to be accessed")
        {
            this.LoggedIn = loggedIn;
        }

        /// <summary>
        /// LoggedIn is false for the other three constructors.
        /// </summary>
        public bool LoggedIn { get; }
    }
}
