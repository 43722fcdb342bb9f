using System;
using System.Globalization;
using BoardUILibrary;

namespace BoardUtilities
{
    /// <summary>
    /// The ATO settings of the entities of a container, by entity index: whether members can be
    /// inserted and edited, their default element, and so on. The keys are stored in their
    /// invariant string form, so the table can be written as XAML.
    /// </summary>
    [Serializable]
    public class ATOEntityConfigurationHashtable : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public ATOEntityConfigurationHashtable()
        {
            typeOfKey = typeof(string);
            typeOfValue = typeof(ATOEntityConfigurationStructure);
        }

        /// <summary>
        /// The settings of entity <paramref name="entityIdx"/>, or null. Setting adds or
        /// replaces them.
        /// </summary>
        public ATOEntityConfigurationStructure this[int entityIdx]
        {
            get { return (ATOEntityConfigurationStructure)data[ToKey(entityIdx)]; }
            set { data[ToKey(entityIdx)] = value; }
        }

        /// <summary>
        /// Whether settings exist for entity <paramref name="entityIdx"/>.
        /// </summary>
        public bool ContainsKey(int entityIdx)
        {
            return data.ContainsKey(ToKey(entityIdx));
        }

        private static string ToKey(int entityIdx)
        {
            return entityIdx.ToString(CultureInfo.InvariantCulture);
        }
    }
}
