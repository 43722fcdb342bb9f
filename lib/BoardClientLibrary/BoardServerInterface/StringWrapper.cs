using System;

namespace BoardServerInterface
{
    /// <summary>
    /// A string as an object with a property, so that lists of strings can be bound and edited.
    /// </summary>
    public class StringWrapper
    {
        /// <summary>
        /// Wraps a string.
        /// </summary>
        /// <param name="value">The string to wrap.</param>
        public StringWrapper(string value)
        {
            String = value;
        }

        /// <summary>
        /// Gets or sets the wrapped string.
        /// </summary>
        public string String { get; set; }

        /// <summary>
        /// Returns the wrapped string.
        /// </summary>
        public override string ToString()
        {
            return String;
        }
    }
}
