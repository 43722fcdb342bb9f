// Stand-in for the Infragistics WPF 12.1 presenter elements of the data grid that BoardToolbox
// handles (cell, label, group-by record and summary presenters), written from its calls. The grid
// stand-in draws no records, so it creates presenters only for the cell being edited.
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The element that shows a cell and hosts its editor.
    /// </summary>
    public class CellValuePresenter : ContentControl
    {
        private readonly Cell m_Cell;
        private readonly ValueEditor m_Editor;

        internal CellValuePresenter(Cell cell, ValueEditor editor)
        {
            m_Cell = cell;
            m_Editor = editor;
            Content = editor;
        }

        /// <summary>The editor of the cell.</summary>
        public ValueEditor Editor
        {
            get { return m_Editor; }
        }

        /// <summary>The value of the cell.</summary>
        public object Value
        {
            get { return m_Cell.Value; }
        }

        /// <summary>
        /// The presenter of <paramref name="cell"/>; null when the cell has none, which is the case
        /// for every cell not in edit mode.
        /// </summary>
        public static CellValuePresenter FromCell(Cell cell)
        {
            return cell != null && cell.Record.Grid != null ? cell.Record.Grid.GetEditPresenter(cell) : null;
        }
    }

    /// <summary>
    /// The element that shows the label of a field.
    /// </summary>
    public class LabelPresenter : ContentControl
    {
        /// <summary>Identifies the <see cref="Field"/> dependency property.</summary>
        public static readonly DependencyProperty FieldProperty = DependencyProperty.Register(
            "Field", typeof(Field), typeof(LabelPresenter));

        /// <summary>The field whose label is shown.</summary>
        public Field Field
        {
            get { return (Field)GetValue(FieldProperty); }
            set { SetValue(FieldProperty, value); }
        }
    }

    /// <summary>
    /// The element that shows a group-by record.
    /// </summary>
    public class GroupByRecordPresenter : ContentControl
    {
        /// <summary>Identifies the <see cref="Record"/> dependency property.</summary>
        public static readonly DependencyProperty RecordProperty = DependencyProperty.Register(
            "Record", typeof(GroupByRecord), typeof(GroupByRecordPresenter));

        /// <summary>The record shown.</summary>
        public GroupByRecord Record
        {
            get { return (GroupByRecord)GetValue(RecordProperty); }
            set { SetValue(RecordProperty, value); }
        }
    }

    /// <summary>
    /// The element that shows a summary result.
    /// </summary>
    public class SummaryResultPresenter : ContentControl
    {
        /// <summary>Identifies the <see cref="SummaryResult"/> dependency property.</summary>
        public static readonly DependencyProperty SummaryResultProperty = DependencyProperty.Register(
            "SummaryResult", typeof(SummaryResult), typeof(SummaryResultPresenter));

        /// <summary>The summary result shown.</summary>
        public SummaryResult SummaryResult
        {
            get { return (SummaryResult)GetValue(SummaryResultProperty); }
            set { SetValue(SummaryResultProperty, value); }
        }
    }
}
