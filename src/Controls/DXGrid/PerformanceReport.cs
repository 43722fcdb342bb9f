/*
 * Describes grid settings reported as performance problems and, where possible, removes them.
 * PerformanceReport gathers findings: callers fill the block dictionaries through its properties,
 * set CellTemplateHasPrePost, and pass column formats to AnalyzeColumn, which records names with a
 * custom font. GetProblems turns each non-empty finding into a PerformanceProblem subclass that
 * shares the report's own collections, and Problems joins their descriptions into one text. Each
 * problem's Fix edits a DXGridControl's settings or block formats directly. Several kinds leave
 * Fix empty because that change has to be made by hand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Base of every finding. Each subclass here ends its description with a blank line, so
    /// descriptions stay separated when Problems concatenates them.
    /// </summary>
    public abstract class PerformanceProblem
    {
        public abstract string ProblemDescription();
        public abstract void Fix(DXGridControl control);
    }

    public abstract class RowPerformanceProblem : PerformanceProblem
    {
        /// <summary>
        /// Runs after a subclass's CleanFormatter pass, so entries whose only settings were just
        /// cleared are taken out of the table.
        /// </summary>
        protected static void Optimize(GenericSerializableHashtable<int, RowFormat> rowFormatters)
        {
            // Keys are copied into a list first because entries are removed inside the loop, which
            // would otherwise change the table being enumerated.
            var guids = new List<int>(rowFormatters.data.Keys.Cast<int>());

            foreach (var guid in guids)
            {
                var rowFormat = rowFormatters[guid];

                // remove borders if they're all default or the same
                if (rowFormat.HasAllBorderOrDefaultThickness())
                {
                    // The reset comes before the emptiness check, so it is already taken into
                    // account when deciding whether to remove the entry in the same pass.
                    rowFormat.ResetBorderThickness();
                }

                // remove entires from the hashtable that are empty
                if (rowFormat.IsEmpty())
                {
                    rowFormatters.Remove(guid);
                }
            }
        }
    }

    public class DropShadowPerformanceProblem : PerformanceProblem
    {
        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Drop Shadow enabled");
            sb.AppendLine();
            return sb.ToString();
        }

        public override void Fix(DXGridControl control)
        {
            // Turns the shadow off on the control's own configuration. GetProblems reads the flag
            // through the report's properties object, so the problem drops out of the next call
            // when both refer to the same configuration.
            control.DataViewConfigurationProperties.IsDropShadowVisible = false;
        }
    }

    public class RowPrePostPerformanceProblem : PerformanceProblem
    {
        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Cell template is using pre / post values");
            sb.AppendLine();
            return sb.ToString();
        }

        public override void Fix(DXGridControl control)
        {
            //cannot be fixed programatically since to fix it we need to remove power edit functionality
        }
    }

    //one entry per row, iterate all rows and remove those with custom borders
    public class RowBordersPerformanceProblem : RowPerformanceProblem
    {
        /// <summary>
        /// Same set instance the report holds, so rows the report records later also appear in this
        /// description.
        /// </summary>
        private readonly HashSet<string> _rowsWithCustomBorder;

        public RowBordersPerformanceProblem(HashSet<string> rowsWithCustomBorder)
        {
            _rowsWithCustomBorder = rowsWithCustomBorder;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Cell templates that are using a custom border:");
            // At most five rows are listed. Example: 7 rows print five lines and then "   - ...";
            // exactly 5 rows print all five with no marker. HashSet enumeration order is
            // unspecified, so which five appear is not defined.
            var rowsToPrint = Math.Min(_rowsWithCustomBorder.Count, 5);
            var rowNr = 0;
            foreach (var rowHeader in _rowsWithCustomBorder)
            {
                sb.AppendLine("   - " + rowHeader);
                rowNr++;
                if (rowNr == rowsToPrint)
                    break;
            }
            if (_rowsWithCustomBorder.Count > 5)
                sb.AppendLine("   - ...");
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// The listed row names are not used here: borders are cleared across every entry of both
        /// the normal and the group-by row formatters, skipping whichever one is null.
        /// </summary>
        public override void Fix(DXGridControl control)
        {
            var rowFormatters = control.RowFormatterSettings;
            if (rowFormatters.RowFormatter != null)
                CleanFormatter(rowFormatters.RowFormatter);
            if (rowFormatters.GroupByRowFormatter != null)
                CleanFormatter(rowFormatters.GroupByRowFormatter);
        }

        private static void CleanFormatter(GenericSerializableHashtable<int, RowFormat> rowFormatters)
        {
            foreach (var value in rowFormatters.Values)
            {
                var rowFormat = (RowFormat) value;
                // Visits the format for every LTVGenum value, so no cell type keeps a border after
                // the pass.
                foreach (LTVGenum cellType in Enum.GetValues(typeof (LTVGenum)))
                {
                    var format = rowFormat.GetBasedOnType(cellType);
                    format.Border = null;
                    format.BorderThickness = null;
                }
            }
            // Only format contents change in the loop above; entries are removed afterwards in
            // Optimize, which keeps the Values enumeration valid.
            Optimize(rowFormatters);
        }
    }

    //one entry per row, iterate all rows and remove those with custom fonts
    public class RowFontPerformanceProblem : RowPerformanceProblem
    {
        /// <summary>
        /// Same set instance that PerformanceReport.AnalyzeColumn fills.
        /// </summary>
        private readonly HashSet<string> _rowsWithCustomFont;

        public RowFontPerformanceProblem(HashSet<string> rowsWithCustomFont)
        {
            _rowsWithCustomFont = rowsWithCustomFont;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Cell templates that are using a custom font:");
            // Same five-row cap and "   - ..." marker as the border problem.
            var rowsToPrint = Math.Min(_rowsWithCustomFont.Count, 5);
            var rowNr = 0;
            foreach (var rowHeader in _rowsWithCustomFont)
            {
                sb.AppendLine("   - " + rowHeader);
                rowNr++;
                if (rowNr == rowsToPrint)
                    break;
            }
            if (_rowsWithCustomFont.Count > 5)
                sb.AppendLine("   - ...");
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Like the border fix, this applies to all entries of both formatters, not only to the
        /// rows listed in the description.
        /// </summary>
        public override void Fix(DXGridControl control)
        {
            var rowFormatters = control.RowFormatterSettings;
            if (rowFormatters.RowFormatter != null)
                CleanFormatter(rowFormatters.RowFormatter);
            if (rowFormatters.GroupByRowFormatter != null)
                CleanFormatter(rowFormatters.GroupByRowFormatter);
        }

        private static void CleanFormatter(GenericSerializableHashtable<int, RowFormat> rowFormatters)
        {
            foreach (var value in rowFormatters.Values)
            {
                var rowFormat = (RowFormat) value;
                foreach (LTVGenum cellType in Enum.GetValues(typeof (LTVGenum)))
                {
                    var format = rowFormat.GetBasedOnType(cellType);
                    format.FontFamily = null;
                    // The size is a double and cannot be null, so it is cleared to NaN alongside
                    // the null family.
                    format.FontSize = Double.NaN;
                }
            }
            Optimize(rowFormatters);
        }
    }

    //one entry per block, doesn't matter if already had another font issue (pre/post, etc.)
    public class ColumnFontPerformanceProblem : PerformanceProblem
    {
        /// <summary>
        /// Keyed by block Guid, so each block is listed once however many of its cells use the
        /// font.
        /// </summary>
        private readonly Dictionary<Guid, Block> _blocksWithCustomFont;

        public ColumnFontPerformanceProblem(Dictionary<Guid, Block> blocksWithCustomFont)
        {
            _blocksWithCustomFont = blocksWithCustomFont;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Blocks with custom font:");
            foreach (var item in _blocksWithCustomFont)
            {
                // Every block is listed; there is no five-item cap as in the row problems.
                sb.AppendLine("   - " + item.Value.DataFlowLabel);
            }
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// The control argument is not used; the change goes into each listed block's own
        /// BlockFormat for every LTVGenum cell type. Unlike the row fixes, no Optimize pass
        /// follows.
        /// </summary>
        public override void Fix(DXGridControl control)
        {
            foreach (var item in _blocksWithCustomFont)
            {
                foreach (LTVGenum cellType in Enum.GetValues(typeof (LTVGenum)))
                {
                    var cellFormat = item.Value.BlockFormat.GetBasedOnType(cellType);
                    cellFormat.FontFamily = null;
                    cellFormat.FontSize = Double.NaN;
                }
            }
        }
    }

    //one entry per block, doesn't matter if already had another font issue (font, etc.)
    public class ColumnPrePostPerformanceProblem : PerformanceProblem
    {
        /// <summary>
        /// Reported only: Fix is empty, so these blocks stay in the report text after a fix run.
        /// </summary>
        private readonly Dictionary<Guid, Block> _blocksWithPrePost;

        public ColumnPrePostPerformanceProblem(Dictionary<Guid, Block> blocksWithPrePost)
        {
            _blocksWithPrePost = blocksWithPrePost;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Blocks with pre / post:");
            foreach (var item in _blocksWithPrePost)
            {
                sb.AppendLine("   - " + item.Value.DataFlowLabel);
            }
            sb.AppendLine();
            return sb.ToString();
        }

        public override void Fix(DXGridControl control)
        {
            //cannot be fixed programatically since to fix it we need to remove power edit from the block
        }
    }

    /// <summary>
    /// Reported only, like the pre/post problems; Fix leaves the blocks unchanged.
    /// </summary>
    public class CheckboxesPerformanceProblem : PerformanceProblem
    {
        private readonly Dictionary<Guid, Block> _blocksWithCheckboxes;

        public CheckboxesPerformanceProblem(Dictionary<Guid, Block> blocksWithCheckboxes)
        {
            _blocksWithCheckboxes = blocksWithCheckboxes;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Blocks with checkboxes:");
            foreach (var item in _blocksWithCheckboxes)
            {
                sb.AppendLine("   - " + item.Value.DataFlowLabel);
            }
            sb.AppendLine();
            return sb.ToString();
        }

        public override void Fix(DXGridControl control)
        {
            //cannot be fixed programatically since removing checkboxes is manual
        }
    }

    /// <summary>
    /// Same shape as the checkbox problem: blocks are listed by DataFlowLabel and have no automatic
    /// fix.
    /// </summary>
    public class CirclesPerformanceProblem : PerformanceProblem
    {
        private readonly Dictionary<Guid, Block> _blocksWithCircles;

        public CirclesPerformanceProblem(Dictionary<Guid, Block> blocksWithCircles)
        {
            _blocksWithCircles = blocksWithCircles;
        }

        public override string ProblemDescription()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Blocks with circles:");
            foreach (var item in _blocksWithCircles)
            {
                sb.AppendLine("   - " + item.Value.DataFlowLabel);
            }
            sb.AppendLine();
            return sb.ToString();
        }

        public override void Fix(DXGridControl control)
        {
            //cannot be fixed programatically since removing circles is manual
        }
    }

    /// <summary>
    /// Collects findings for one grid configuration. Nothing is cached: every read of
    /// HasPerformanceProblems or Problems rebuilds the problem list from the current collections
    /// and flags.
    /// </summary>
    public class PerformanceReport : INotifyPropertyChanged
    {
        private Dictionary<Guid, Block> _blocksWithCustomFont;
        private Dictionary<Guid, Block> _blocksWithPrePost;
        private Dictionary<Guid, Block> _blocksWithCircles;
        private Dictionary<Guid, Block> _blocksWithCheckboxes;
        /// <summary>
        /// Created eagerly and never replaced, so problem objects that hold these sets keep seeing
        /// later additions.
        /// </summary>
        private readonly HashSet<string> _rowsWithCustomBorder = new HashSet<string>();
        private readonly HashSet<string> _rowsWithCustomFont = new HashSet<string>();
        /// <summary>
        /// Read on each GetProblems call for the drop-shadow flag.
        /// </summary>
        private readonly DataViewConfigurationProperties _properties;

        /// <summary>
        /// Applied to the event's backing field, so a formatter that honors NonSerialized does not
        /// write out the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public PerformanceReport(DataViewConfigurationProperties properties)
        {
            _properties = properties;
        }

        public Dictionary<Guid, Block> BlocksWithCheckboxes
        {
            get
            {
                // Created on first read, so callers can add through the property directly and
                // GetProblems never meets a null dictionary.
                return _blocksWithCheckboxes ?? (_blocksWithCheckboxes = new Dictionary<Guid, Block>());
            }
        }

        public Dictionary<Guid, Block> BlocksWithCustomFont
        {
            get
            {
                return _blocksWithCustomFont ?? (_blocksWithCustomFont = new Dictionary<Guid, Block>());
            }
        }

        public Dictionary<Guid, Block> BlocksWithPrePost
        {
            get
            {
                return _blocksWithPrePost ?? (_blocksWithPrePost = new Dictionary<Guid, Block>());
            }
        }

        public Dictionary<Guid, Block> BlocksWithCircles
        {
            get
            {
                return _blocksWithCircles ?? (_blocksWithCircles = new Dictionary<Guid, Block>());
            }
        }

        /// <summary>
        /// Plain auto-property; setting it raises no PropertyChanged.
        /// </summary>
        public bool CellTemplateHasPrePost { get; set; }

        public List<PerformanceProblem> GetProblems()
        {
            // The order is fixed: row font, row border, cell-template pre/post, block font,
            // checkboxes, circles, block pre/post, drop shadow. Problems prints in this same
            // order.
            var problems = new List<PerformanceProblem>();
            if (_rowsWithCustomFont.Count > 0) 
                problems.Add(new RowFontPerformanceProblem(_rowsWithCustomFont));
            if (_rowsWithCustomBorder.Count > 0)        
                problems.Add(new RowBordersPerformanceProblem(_rowsWithCustomBorder));
            if (CellTemplateHasPrePost)
                problems.Add(new RowPrePostPerformanceProblem());
            if (BlocksWithCustomFont.Count > 0)
                problems.Add(new ColumnFontPerformanceProblem(BlocksWithCustomFont));
            if (BlocksWithCheckboxes.Count > 0)
                problems.Add(new CheckboxesPerformanceProblem(BlocksWithCheckboxes));
            if (BlocksWithCircles.Count > 0)
                problems.Add(new CirclesPerformanceProblem(BlocksWithCircles));
            if (BlocksWithPrePost.Count > 0)
                problems.Add(new ColumnPrePostPerformanceProblem(BlocksWithPrePost));
            if (_properties.IsDropShadowVisible)
                problems.Add(new DropShadowPerformanceProblem());
            return problems;
        }

        public bool HasPerformanceProblems
        {
            get
            {
                // Builds the whole list just to count it; the result is true as soon as any one
                // finding exists.
                return GetProblems().Count > 0;
            }
        }

        public string Problems
        {
            get
            {
                // Descriptions are concatenated with no separator, since each already ends with a
                // blank line. With no problems the result is an empty string.
                var sb = new System.Text.StringBuilder();
                var problems = GetProblems();

                foreach (var performanceProblem in problems)
                {
                    sb.Append(performanceProblem.ProblemDescription());
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Records the column under the row-font set when HasCustomFont reports a difference from
        /// the given default family and size. A name passed twice is stored once.
        /// </summary>
        public void AnalyzeColumn(RowFormat columnFormat, string columnName, FontFamily fontFamily, double fontSize)
        {
            if (columnFormat.HasCustomFont(fontFamily, fontSize))
                _rowsWithCustomFont.Add(columnName);

                               
        }
    }
}
