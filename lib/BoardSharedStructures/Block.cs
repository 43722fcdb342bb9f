using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A column block of a layout: an infocube, an entity, an algorithm or a placeholder. Holds
    /// what the server needs to compute the block and what the client needs to show it
    /// (format, alerts, data-entry and point-and-click settings).
    /// </summary>
    [Serializable]
    public abstract class Block : BoardBaseClasses.BoardBindableClass
    {
        [NonSerialized]
        private DataDictionary _dataDictionary;

        /// <summary>
        /// Creates a block with a new identifier, no decimal override, no deepest-entity formulas
        /// and no based-on cube.
        /// </summary>
        protected Block()
        {
            ID = Guid.NewGuid();
            DecDigits = -1;
            AllowChanges = true;
            SuggestedValues = new BlockSuggestedValues();
            DeepestEntityFormulas = new IntStringHashtable();
            DataEntryBasedOnCubeIdx = -1;
        }

        /// <summary>
        /// Identifier of the block inside its layout.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The kind of block.
        /// </summary>
        public abstract BlockTypeEnum BlockType { get; }

        /// <summary>
        /// The database the block belongs to.
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// Zero-based position of the block in the layout.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// The letter that names the block in formulas ("A" for the first block, "B" for the
        /// second, ..., "AA" after "Z"). When not set, it is derived from <see cref="Position"/>.
        /// </summary>
        public string Letter
        {
            get { return string.IsNullOrEmpty(_letter) ? PositionToLetter(Position) : _letter; }
            set { _letter = value; }
        }
        private string _letter;

        /// <summary>
        /// A heading the user gave to the block; empty when the default label is used.
        /// </summary>
        public string Heading { get; set; }

        /// <summary>
        /// The label shown for the block: the heading when there is one, otherwise the default
        /// label of the block kind.
        /// </summary>
        [XmlIgnore]
        public string Label
        {
            get { return string.IsNullOrEmpty(Heading) ? DefaultLabel : Heading; }
        }

        /// <summary>
        /// The label of the block when it has no heading.
        /// </summary>
        protected virtual string DefaultLabel
        {
            get { return Letter; }
        }

        /// <summary>
        /// The label used by the data-flow description of the layout: the block letter followed by
        /// its label.
        /// </summary>
        [XmlIgnore]
        public string DataFlowLabel
        {
            get { return Letter + " - " + Label; }
        }

        /// <summary>
        /// The block is computed but not shown.
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        /// Decimal digits of the values; -1 keeps the cube's own setting.
        /// </summary>
        public int DecDigits { get; set; }

        /// <summary>
        /// Zero values are shown as empty cells.
        /// </summary>
        public bool HideZeros { get; set; }

        /// <summary>
        /// The block accepts data entry.
        /// </summary>
        public bool AllowChanges { get; set; }

        /// <summary>
        /// The block shows a row total.
        /// </summary>
        public bool RowTotal { get; set; }

        /// <summary>
        /// How totals of the block are computed when a detail value is edited.
        /// </summary>
        public TotalModeEnum TotalMode { get; set; }

        /// <summary>
        /// The format of the block's cells, per row type; null when the grid's format is used.
        /// </summary>
        public RowFormat BlockFormat { get; set; }

        /// <summary>
        /// How alerts are drawn for the block.
        /// </summary>
        public AlertTypeEnum AlertType { get; set; }

        /// <summary>
        /// The first band of the alert scale. A block without one has a scale of one threshold, at
        /// 0, and no colours: its first and last thresholds are equal, so a cockpit takes its scale
        /// from the data.
        /// </summary>
        public BrushWrapper FirstAlert
        {
            get { return _firstAlert ?? (_firstAlert = new BrushWrapper { ValueWrapper = new ValueWrapper { BrushWrapper = new BrushWrapper() } }); }
            set { _firstAlert = value; }
        }
        private BrushWrapper _firstAlert;

        /// <summary>
        /// The alert scale is read the other way round (low values are good).
        /// </summary>
        public bool ReverseAlert { get; set; }

        /// <summary>
        /// The block whose values drive this block's alerts; empty when the block's own values do.
        /// </summary>
        public Guid AlertByBlockID { get; set; }

        /// <summary>
        /// The block whose values are shown as this block's tooltip; empty for none.
        /// </summary>
        public Guid ToolTipByBlockID { get; set; }

        /// <summary>
        /// The values offered to the user when entering data in this block.
        /// </summary>
        public BlockSuggestedValues SuggestedValues { get; set; }

        /// <summary>
        /// Index of the cube whose values initialise data entry on this block; -1 for none.
        /// </summary>
        public int DataEntryBasedOnCubeIdx { get; set; }

        /// <summary>
        /// Data entry is initialised from the previous year's values of that cube.
        /// </summary>
        public bool DataEntryBasedOnPreviousYear { get; set; }

        /// <summary>
        /// How the block takes part in point-and-click formulas.
        /// </summary>
        public PointAndClickMode PointAndClickMode { get; set; }

        /// <summary>
        /// The point-and-click formula of the block's value cells.
        /// </summary>
        public string PointAndClickFormula { get; set; }

        /// <summary>
        /// The point-and-click formula of the block's total cells.
        /// </summary>
        public string PointAndClickTotalFormula { get; set; }

        /// <summary>
        /// Point-and-click formulas by element of the deepest row entity.
        /// </summary>
        public IntStringHashtable DeepestEntityFormulas { get; set; }

        /// <summary>
        /// The text block that stores this block's formulas; empty for none.
        /// </summary>
        public Guid FormulasByBlockID { get; set; }

        /// <summary>
        /// True for entity blocks.
        /// </summary>
        [XmlIgnore]
        public bool IsEntityBlock
        {
            get { return BlockType == BlockTypeEnum.ENTITY; }
        }

        /// <summary>
        /// True for blocks that show cube data (infocube blocks), whose cells are written back to
        /// their cube.
        /// </summary>
        [XmlIgnore]
        public bool IsDataBlock
        {
            get { return BlockType == BlockTypeEnum.INFOCUBE; }
        }

        /// <summary>
        /// The data dictionary the block was last bound to.
        /// </summary>
        [XmlIgnore]
        protected DataDictionary DataDictionary
        {
            get { return _dataDictionary; }
        }

        /// <summary>
        /// Binds the block to the data dictionary of its database, so that the cube or entity it
        /// names can be read.
        /// </summary>
        public virtual void SetDataDictionary(DataDictionary dataDictionary)
        {
            _dataDictionary = dataDictionary;
        }

        /// <summary>
        /// True for an infocube block on a text cube.
        /// </summary>
        public bool IsTextCubeBlock()
        {
            var infocubeBlock = this as InfocubeBlock;
            return infocubeBlock != null && infocubeBlock.Cube != null && infocubeBlock.Cube.IsText();
        }

        /// <summary>
        /// The label of the block.
        /// </summary>
        public override string ToString()
        {
            return Label ?? string.Empty;
        }

        /// <summary>
        /// The letter for a zero-based position: 0 is "A", 25 is "Z", 26 is "AA".
        /// </summary>
        public static string PositionToLetter(int position)
        {
            if (position < 0)
            {
                return string.Empty;
            }
            string letter = string.Empty;
            int n = position + 1;
            while (n > 0)
            {
                int rest = (n - 1) % 26;
                letter = (char)('A' + rest) + letter;
                n = (n - 1) / 26;
            }
            return letter;
        }
    }
}
