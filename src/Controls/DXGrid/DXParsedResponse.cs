/*
 * Carries a parsed grid response as settable properties: the data table, DevExpress columns and
 * group columns, group summary items and the layout border type.
 */
using System.Collections.Generic;
using BoardSharedStructures;
using BoardUtilities;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    public class DXParsedResponse
    {
        public BoardDataTable Table { get; set; }
        public List<GridColumn> Columns { get; set; }
        public List<GridColumn> GroupColumns { get; set; }
        public List<GridSummaryItem> GroupSummaries { get; set; }
        public BorderType LayoutBorderType { get; set; }
    }
}
