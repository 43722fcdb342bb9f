using System;

namespace BoardUtilities
{
    /// <summary>
    /// Two values of given types, for example an entity index and an element index.
    /// </summary>
    [Serializable]
    public class TypedPair<T1, T2>
    {
        /// <summary>
        /// Creates an empty pair, for serialization.
        /// </summary>
        public TypedPair()
        {
        }

        /// <summary>
        /// Creates the pair (<paramref name="first"/>, <paramref name="second"/>).
        /// </summary>
        public TypedPair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        /// <summary>
        /// The first value.
        /// </summary>
        public T1 First { get; set; }

        /// <summary>
        /// The second value.
        /// </summary>
        public T2 Second { get; set; }
    }
}
