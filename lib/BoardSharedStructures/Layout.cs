using System;
using System.Linq;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A layout as a control holds it: the <see cref="CoreLayout"/> the server runs and what the
    /// control adds to it (drill-downs, and in the subclasses the roles of the blocks).
    /// </summary>
    [Serializable]
    public abstract class Layout
    {
        /// <summary>
        /// Creates a layout with an empty core layout.
        /// </summary>
        protected Layout()
        {
            CoreLayout = new CoreLayout();
            DrillDownActions = new DrillDownHashtable();
        }

        /// <summary>
        /// Creates a layout on the given database.
        /// </summary>
        protected Layout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The layout the server runs.
        /// </summary>
        public CoreLayout CoreLayout { get; set; }

        /// <summary>
        /// The drill-down actions, by drill level.
        /// </summary>
        public DrillDownHashtable DrillDownActions { get; set; }

        /// <summary>
        /// True when a drill-down is configured.
        /// </summary>
        [XmlIgnore]
        public bool IsDrillDownConfigured
        {
            get { return DrillDownActions != null && DrillDownActions.Count > 0; }
        }

        /// <summary>
        /// A deep copy of the layout.
        /// </summary>
        public Layout Clone()
        {
            return Cloner.Clone(this);
        }

        /// <summary>
        /// A copy of the layout made through XAML.
        /// </summary>
        public Layout XamlClone()
        {
            return Cloner.XamlClone(this);
        }

        /// <summary>
        /// The layout with every block shown: a copy when <paramref name="clone"/> is set, the
        /// layout itself otherwise.
        /// </summary>
        public Layout GetLayoutWithAllBlocksVisible(bool clone)
        {
            Layout layout = clone ? Clone() : this;
            if (layout.CoreLayout != null)
            {
                foreach (var block in layout.CoreLayout.Blocks.Values)
                {
                    block.Hidden = false;
                }
            }
            return layout;
        }

        /// <summary>
        /// Brings a copy of the core layout (as sent to a web client) in line with this layout:
        /// each of its blocks takes the heading, visibility and position the layout's block has.
        /// </summary>
        public void ApplyBlockRoles(CoreLayout target)
        {
            if (target == null || CoreLayout == null || ReferenceEquals(target, CoreLayout))
            {
                return;
            }
            foreach (var block in CoreLayout.Blocks.Values)
            {
                var copy = target.GetBlockByID(block.ID);
                if (copy != null)
                {
                    copy.Heading = block.Heading;
                    copy.Hidden = block.Hidden;
                    copy.Position = block.Position;
                }
            }
        }

        /// <summary>
        /// The row format the data dictionary gives by default to the innermost entity by column
        /// or, failing that, by row; null when neither has one saved.
        /// </summary>
        public SelectedRowFormatter GetDefaultRowFormatter(DataDictionary dataDictionary)
        {
            if (dataDictionary == null || CoreLayout == null)
            {
                return null;
            }
            return DefaultRowFormatterOf(CoreLayout.ByColIdx.LastOrDefault(), dataDictionary)
                ?? DefaultRowFormatterOf(CoreLayout.ByRowIdx.LastOrDefault(), dataDictionary);
        }

        private static SelectedRowFormatter DefaultRowFormatterOf(int entityIdx, DataDictionary dataDictionary)
        {
            var entity = dataDictionary.GetEntity(entityIdx);
            if (entity == null || entity.DefaultRowFormatter == null)
            {
                return null;
            }
            System.Collections.Generic.List<string> names;
            if (!dataDictionary.EntityRowFormats.TryGetValue(entityIdx, out names) || !names.Contains(entity.DefaultRowFormatter))
            {
                return null;
            }
            return new SelectedRowFormatter(entityIdx, entity.DefaultRowFormatter);
        }
    }
}
