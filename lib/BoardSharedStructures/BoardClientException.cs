using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// An error found on the client (a setting that cannot be loaded, a refused value, ...), with
    /// how serious it is.
    /// </summary>
    [Serializable]
    public class BoardClientException : Exception
    {
        /// <summary>
        /// Creates an error with no message.
        /// </summary>
        public BoardClientException()
        {
            ExceptionType = ExceptionTypeEnum.CLIENT;
        }

        /// <summary>
        /// Creates an error with a message.
        /// </summary>
        public BoardClientException(string message)
            : this(message, null, ExceptionTypeEnum.CLIENT)
        {
        }

        /// <summary>
        /// Creates an error with a message and how serious it is.
        /// </summary>
        public BoardClientException(string message, ExceptionTypeEnum exceptionType)
            : this(message, null, exceptionType)
        {
        }

        /// <summary>
        /// Creates an error with a message and its cause.
        /// </summary>
        public BoardClientException(string message, Exception innerException)
            : this(message, innerException, ExceptionTypeEnum.CLIENT)
        {
        }

        /// <summary>
        /// Creates an error with a message, its cause and how serious it is.
        /// </summary>
        public BoardClientException(string message, Exception innerException, ExceptionTypeEnum exceptionType)
            : base(message, innerException)
        {
            ExceptionType = exceptionType;
        }

        /// <summary>
        /// How serious the error is.
        /// </summary>
        public ExceptionTypeEnum ExceptionType { get; private set; }

        /// <summary>
        /// Stores the error and how serious it is.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ExceptionType", (int)ExceptionType);
        }
    }
}
