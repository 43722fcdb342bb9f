using System;
using System.Globalization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Drill-down actions by key: by drill level for the actions of a layout, by block identifier
    /// for the actions of a grid's columns.
    /// </summary>
    [Serializable]
    public class DrillDownHashtable : SerializableHashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public DrillDownHashtable()
        {
            typeOfKey = typeof(object);
            typeOfValue = typeof(AbstractDrillDownAction);
        }

        /// <summary>
        /// A key read back from XAML as text is a drill level or a block identifier again.
        /// </summary>
        protected override object KeyFromXaml(object key)
        {
            var text = key as string;
            int level;
            Guid blockId;
            if (text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out level))
            {
                return level;
            }
            return text != null && Guid.TryParse(text, out blockId) ? blockId : key;
        }

        /// <summary>
        /// The action stored under the key, or null.
        /// </summary>
        public AbstractDrillDownAction this[object key]
        {
            get { return data[key] as AbstractDrillDownAction; }
            set { data[key] = value; }
        }

        /// <summary>
        /// True when an action is stored under the key.
        /// </summary>
        public bool ContainsKey(object key)
        {
            return data.ContainsKey(key);
        }

        /// <summary>
        /// True when an action is stored under the key.
        /// </summary>
        public bool Contains(object key)
        {
            return data.Contains(key);
        }

        /// <summary>
        /// Stores the action under the key, replacing any action already there.
        /// </summary>
        public void AddOrReplace(object key, AbstractDrillDownAction action)
        {
            data[key] = action;
        }

        /// <summary>
        /// Removes the action stored under the key.
        /// </summary>
        public void Remove(object key)
        {
            data.Remove(key);
        }
    }
}
