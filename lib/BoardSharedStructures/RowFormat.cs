using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The format of a row (or of a column, or of a block): one <see cref="CellFormat"/> for each
    /// kind of cell, chosen by the cell's row or column type.
    /// </summary>
    [Serializable]
    public class RowFormat
    {
        /// <summary>
        /// Creates a row format whose cell formats change nothing.
        /// </summary>
        public RowFormat()
        {
            ValueFormat = new CellFormat();
            TotalFormat = new CellFormat();
            GrandTotalFormat = new CellFormat();
            LabelFormat = new CellFormat();
        }

        /// <summary>
        /// Format of the detail values.
        /// </summary>
        public CellFormat ValueFormat { get; set; }

        /// <summary>
        /// Format of the subtotals.
        /// </summary>
        public CellFormat TotalFormat { get; set; }

        /// <summary>
        /// Format of the grand totals.
        /// </summary>
        public CellFormat GrandTotalFormat { get; set; }

        /// <summary>
        /// Format of the labels (row and column headings).
        /// </summary>
        public CellFormat LabelFormat { get; set; }

        /// <summary>
        /// The four cell formats.
        /// </summary>
        public IEnumerable<CellFormat> CellFormats
        {
            get { return new[] { ValueFormat, TotalFormat, GrandTotalFormat, LabelFormat }.Where(f => f != null); }
        }

        /// <summary>
        /// The cell format for a row or column type: grand totals, subtotals, labels and headers
        /// each have theirs, every other type uses the value format. Never null.
        /// </summary>
        public CellFormat GetBasedOnType(LTVGenum type)
        {
            CellFormat format;
            switch (type)
            {
                case LTVGenum.GrandTotal:
                case LTVGenum.LockedSubtotalFromGrandTotal:
                case LTVGenum.LockedTotalFromGrandTotal:
                    format = GrandTotalFormat;
                    break;
                case LTVGenum.Total:
                case LTVGenum.TOTAL:
                case LTVGenum.T:
                case LTVGenum.TC:
                case LTVGenum.SubTotal:
                case LTVGenum.LTVGSubtotal:
                case LTVGenum.Value_Total:
                    format = TotalFormat;
                    break;
                case LTVGenum.Label:
                case LTVGenum.L:
                case LTVGenum.LTVGHeader:
                case LTVGenum.LTVGElementHeader:
                case LTVGenum.TitledHeader:
                    format = LabelFormat;
                    break;
                default:
                    format = ValueFormat;
                    break;
            }
            return format ?? (ValueFormat ?? (ValueFormat = new CellFormat()));
        }

        /// <summary>
        /// How the rows of this format are bordered, given the grid's border brush: as the headers
        /// when no cell format sets a border, only vertically when the borders set have only left
        /// or right thickness, as the grid when every border set equals the grid's, and with custom
        /// borders otherwise.
        /// </summary>
        public BorderType GetBorderType(Brush defaultBorder)
        {
            var withBorder = CellFormats.Where(f => f.HasBorder()).ToList();
            if (withBorder.Count == 0)
            {
                return BorderType.AsHeader;
            }
            if (withBorder.All(f => f.BorderThickness != null && f.BorderThickness.Value.Top == 0 && f.BorderThickness.Value.Bottom == 0))
            {
                return BorderType.VerticalOnly;
            }
            if (withBorder.All(f => f.Border == null || SameBrush(f.Border, defaultBorder)))
            {
                return BorderType.Normal;
            }
            return BorderType.CustomBorders;
        }

        /// <summary>
        /// True when no cell format changes anything.
        /// </summary>
        public bool IsEmpty()
        {
            return CellFormats.All(f => f.IsEmpty());
        }

        /// <summary>
        /// True when every border thickness set is the default one (1 on each side) or draws
        /// every side, so that it adds nothing to the grid's own borders.
        /// </summary>
        public bool HasAllBorderOrDefaultThickness()
        {
            return CellFormats.All(f =>
            {
                var thickness = f.BorderThickness;
                if (thickness == null)
                {
                    return true;
                }
                var t = thickness.Value;
                bool isDefault = t.Left == 1 && t.Top == 1 && t.Right == 1 && t.Bottom == 1;
                bool allSides = t.Left > 0 && t.Top > 0 && t.Right > 0 && t.Bottom > 0;
                return isDefault || allSides;
            });
        }

        /// <summary>
        /// Clears the border thickness of every cell format, which then takes the grid's.
        /// </summary>
        public void ResetBorderThickness()
        {
            foreach (var format in CellFormats)
            {
                format.BorderThickness = null;
            }
        }

        /// <summary>
        /// True when a cell format sets a font other than the given one.
        /// </summary>
        public bool HasCustomFont(FontFamily fontFamily, double fontSize)
        {
            return CellFormats.Any(f => f.HasCustomFont(fontFamily, fontSize));
        }

        /// <summary>
        /// True when a cell format's font can make a row taller than the given font does.
        /// </summary>
        public bool ShouldMeasureHeight(FontFamily fontFamily, double fontSize)
        {
            return CellFormats.Any(f => f.ShouldMeasureHeight(fontFamily, fontSize));
        }

        /// <summary>
        /// True when a cell format writes text before or after the value.
        /// </summary>
        public bool HasPreOrPost()
        {
            return CellFormats.Any(f => f.HasPreOrPost());
        }

        private static bool SameBrush(Brush a, Brush b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            var sa = a as SolidColorBrush;
            var sb = b as SolidColorBrush;
            return sa != null && sb != null && sa.Color == sb.Color && sa.Opacity == sb.Opacity;
        }
    }
}
