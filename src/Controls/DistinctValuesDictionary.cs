using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Class is used with keep array of distinct values of type T. Index of array is stored in a dictionary 
    /// that uses HashCodes as keys. If two items have the same HashCode and are different items, index of the second item will
    /// be overwritten in a dictionary. It can cause issues in chart visualization.
    /// </summary>
    /// <typeparam name="T">Collection type</typeparam>
    public class DistinctValuesDictionary<T>
    {
        private List<T> _values;
        private Dictionary<int, ushort> _positions;

        public DistinctValuesDictionary()
        {
            _positions = new Dictionary<int, ushort>();
            _values = new List<T>();
        }
        
        /// <summary>
        /// Adds item to the collection if it doesn't exist
        /// </summary>        
        /// <param name="value">value to add</param>
        /// <returns>Return value index from array</returns>
        public ushort Add(T value)
        {
            var key = value == null ? -1 : value.GetHashCode();
            ushort index = 0;
            if (!_positions.TryGetValue(key, out index))
            {
                _values.Add(value);
                index = (ushort)(_values.Count - 1);
                _positions.Add(key, index);
            }
            return index;
        }

        /// <summary>
        /// Unlike Add, this appends every value, duplicates included. Only the first position of
        /// each hash is recorded, so Add of a duplicate returns that first index.
        /// </summary>
        public void AddAll(IEnumerable<T> values)
        {
            if (values != null)
            {
                foreach (var value in values)
                {
                    _values.Add(value);

                    var key = value == null ? -1 : value.GetHashCode();
                    if (!_positions.ContainsKey(key))
                    {
                        _positions.Add(key, (ushort)(_values.Count - 1));
                    }
                }
            }
        }

        public List<T> ToList()
        {
            // Returns the internal list itself, so changing it changes this dictionary.
            return _values;
        }

        public T[] ToArray()
        {
            return _values.ToArray();
        }
    }
}
