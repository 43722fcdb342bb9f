using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// An error the server reports about a request (a refused write, a wrong layout, ...); its
    /// message is meant for the user.
    /// </summary>
    [Serializable]
    public class BoardException : Exception
    {
        /// <summary>
        /// Creates an error with a message.
        /// </summary>
        public BoardException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an error with a message and its cause.
        /// </summary>
        public BoardException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds an error from serialized data.
        /// </summary>
        protected BoardException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
