using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a grid: besides the core layout, the drill-down and appearance of each block
    /// column, the row format chosen, the thumbnails and the insertion of new rows.
    /// </summary>
    [Serializable]
    public class DataViewLayout : Layout
    {
        /// <summary>
        /// Creates an empty grid layout.
        /// </summary>
        public DataViewLayout()
        {
            BlocksActions = new DrillDownHashtable();
            BlocksAppearance = new BlockAppearanceHashtable();
            BlocksIDRequiredForThumbnails = new GuidList();
            InsertRowBasedOn = new IntStringHashtable();
            InsertRowPosition = NewRowPosition.Top;
        }

        /// <summary>
        /// Creates an empty grid layout on the given database.
        /// </summary>
        public DataViewLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The action run when a cell of a block is clicked, by block identifier.
        /// </summary>
        public DrillDownHashtable BlocksActions { get; set; }

        /// <summary>
        /// How the cells of a block are drawn (check box, drop-down, button, ...), by block
        /// identifier.
        /// </summary>
        public BlockAppearanceHashtable BlocksAppearance { get; set; }

        /// <summary>
        /// The blocks drawn in the row thumbnails.
        /// </summary>
        public GuidList BlocksIDRequiredForThumbnails { get; set; }

        /// <summary>
        /// The thumbnail blocks still present in the layout.
        /// </summary>
        [XmlIgnore]
        public List<Block> BlocksRequiredForThumbnails
        {
            get
            {
                if (CoreLayout == null || BlocksIDRequiredForThumbnails == null)
                {
                    return new List<Block>();
                }
                return BlocksIDRequiredForThumbnails.Select(id => CoreLayout.GetBlockByID(id)).Where(b => b != null).ToList();
            }
        }

        /// <summary>
        /// The thumbnails go in the sparkline column.
        /// </summary>
        public bool UseSparklineColumn { get; set; }

        /// <summary>
        /// The row format chosen for the grid; null uses the entity's default.
        /// </summary>
        public SelectedRowFormatter EntityBasedRowFormatter { get; set; }

        /// <summary>
        /// New rows may be inserted.
        /// </summary>
        public bool AllowInsertNewRows { get; set; }

        /// <summary>
        /// Where the row for new members is offered.
        /// </summary>
        public NewRowPosition InsertRowPosition { get; set; }

        /// <summary>
        /// The cube that lists the members offered for a new row, by entity.
        /// </summary>
        public IntStringHashtable InsertRowBasedOn { get; set; }

        /// <summary>
        /// A new row's members are picked from a list instead of a combo box.
        /// </summary>
        public bool ShowListInsteadOfComboInInsertRows { get; set; }

        /// <summary>
        /// Point-and-click formulas are written back in place.
        /// </summary>
        public bool EnableNexelWriteInplace { get; set; }

        /// <summary>
        /// The row format chosen for the grid, when its entity exists in the data dictionary and
        /// has a format with that name; null otherwise.
        /// </summary>
        public SelectedRowFormatter GetEntityBasedRowFormatter(DataDictionary dataDictionary)
        {
            var chosen = EntityBasedRowFormatter;
            if (chosen == null || dataDictionary == null || dataDictionary.GetEntity(chosen.EntityIdx) == null)
            {
                return null;
            }
            List<string> names;
            if (dataDictionary.EntityRowFormats.TryGetValue(chosen.EntityIdx, out names) && names.Contains(chosen.Name))
            {
                return chosen;
            }
            return null;
        }
    }
}
