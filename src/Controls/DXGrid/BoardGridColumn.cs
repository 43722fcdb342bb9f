/*
 * Extends the DevExpress grid column with a block Guid, a data table position, a weakly referenced
 * summary, a compare mode and a sparkline flag.
 */
using System;
using BoardClientLibrary.ToolboxControls.Dataview;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    public class BoardGridColumn : GridColumn
    {
        public Guid BlockID { get; set; }
        public int PositionInDataTable { get; set; }
        public WeakReference Summary { get; set; }
        public CompareMode CompareMode { get; set; }
        public bool IsSparkline { get; set; }
    }
}
