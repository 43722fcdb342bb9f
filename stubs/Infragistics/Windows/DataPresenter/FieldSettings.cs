// Stand-in for the Infragistics WPF 12.1 FieldSettings, written from the way BoardToolbox sets them.
// A setting left null falls back to the grid's FieldSettings, then to the grid's default.
using System;
using System.Collections;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Settings of a field, or the defaults the grid gives every field.
    /// </summary>
    public class FieldSettings
    {
        /// <summary>Whether the cells may be edited.</summary>
        public bool? AllowEdit { get; set; }

        /// <summary>Which edges the user may fix the field to.</summary>
        public AllowFieldFixing? AllowFixing { get; set; }

        /// <summary>Whether the user may group by the field.</summary>
        public bool? AllowGroupBy { get; set; }

        /// <summary>Whether label elements are created only when shown.</summary>
        public bool? AllowLabelVirtualization { get; set; }

        /// <summary>Whether cell elements are created only when shown.</summary>
        public bool? AllowCellVirtualization { get; set; }

        /// <summary>Whether the user may filter records on the field.</summary>
        public bool? AllowRecordFiltering { get; set; }

        /// <summary>Whether the user may resize the field.</summary>
        public bool? AllowResize { get; set; }

        /// <summary>Whether the user may add summaries on the field.</summary>
        public bool? AllowSummaries { get; set; }

        /// <summary>What a click on a cell does.</summary>
        public CellClickAction? CellClickAction { get; set; }

        /// <summary>The style of the field's label elements.</summary>
        public Style LabelPresenterStyle { get; set; }

        /// <summary>How label text wraps.</summary>
        public TextWrapping? LabelTextWrapping { get; set; }

        /// <summary>Where the summaries of the field are shown.</summary>
        public SummaryDisplayAreas? SummaryDisplayArea { get; set; }

        /// <summary>The width of the cells, in pixels.</summary>
        public double? CellWidth { get; set; }

        /// <summary>The width of the label, in pixels.</summary>
        public double? LabelWidth { get; set; }

        /// <summary>The style given to the editor of a cell.</summary>
        public Style EditorStyle { get; set; }

        /// <summary>The type of editor created for a cell; a ValueEditor subclass.</summary>
        public Type EditorType { get; set; }

        /// <summary>The type the editor edits the value as.</summary>
        public Type EditAsType { get; set; }

        /// <summary>Orders the group-by records of the field; it compares GroupByRecords.</summary>
        public IComparer GroupByComparer { get; set; }

        /// <summary>Orders records by the field; it compares cell values.</summary>
        public IComparer SortComparer { get; set; }

        /// <summary>The style of the field's cell elements.</summary>
        public Style CellValuePresenterStyle { get; set; }
    }
}
