using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// The name an enum value stands for outside the product, such as the full name of the
    /// chart series class that draws a series type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class BoardStringAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with its name.
        /// </summary>
        public BoardStringAttribute(string value)
        {
            Value = value;
        }

        /// <summary>
        /// The name the value stands for.
        /// </summary>
        public string Value { get; private set; }
    }
}
