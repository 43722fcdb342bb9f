using System;
using System.Collections;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Drill-down actions by key: by drill level for the actions of a layout, by block identifier
    /// for the actions of a grid's columns.
    /// </summary>
    [Serializable]
    public class DrillDownHashtable : Hashtable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public DrillDownHashtable()
        {
        }

        /// <summary>
        /// Rebuilds a table from serialized data.
        /// </summary>
        protected DrillDownHashtable(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The action stored under the key, or null.
        /// </summary>
        public new AbstractDrillDownAction this[object key]
        {
            get { return (AbstractDrillDownAction)base[key]; }
            set { base[key] = value; }
        }

        /// <summary>
        /// Stores the action under the key, replacing any action already there.
        /// </summary>
        public void AddOrReplace(object key, AbstractDrillDownAction action)
        {
            base[key] = action;
        }
    }
}
