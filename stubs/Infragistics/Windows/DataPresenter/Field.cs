// Stand-in for the Infragistics WPF 12.1 Field, written from the way BoardToolbox calls it: one
// column of a field layout, bound by name to a property of the data items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A field (column) of a <see cref="FieldLayout"/>.
    /// </summary>
    public class Field
    {
        private readonly string m_Name;
        private FieldLayout m_Owner;
        private FieldSettings m_Settings = new FieldSettings();
        private Visibility m_Visibility = Visibility.Visible;

        private int m_Index = -1;

        /// <summary>
        /// Creates a field bound to the data item property <paramref name="name"/>.
        /// </summary>
        internal Field(string name, Type dataType)
        {
            m_Name = name;
            Label = name;
            DataType = dataType;
        }

        /// <summary>The name of the data item property the field shows.</summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>The text of the field's header; the name unless set.</summary>
        public object Label { get; set; }

        /// <summary>The type of the values of the field.</summary>
        public Type DataType { get; set; }

        /// <summary>Any object the application attaches to the field.</summary>
        public object Tag { get; set; }

        /// <summary>The column the field occupies in the layout.</summary>
        public int Column { get; set; }

        /// <summary>Where the field is fixed; not fixed by default.</summary>
        public FixedFieldLocation FixedLocation { get; set; }

        /// <summary>Whether the field is shown.</summary>
        public Visibility Visibility
        {
            get { return m_Visibility; }
            set { m_Visibility = value; }
        }

        /// <summary>The settings of this field; unset ones come from the grid's FieldSettings.</summary>
        public FieldSettings Settings
        {
            get { return m_Settings; }
        }

        /// <summary>The position of the field in its layout's Fields; -1 when it has none.</summary>
        public int Index
        {
            get { return m_Owner == null ? -1 : m_Index; }
            internal set { m_Index = value; }
        }

        /// <summary>How the records of the layout are sorted on this field.</summary>
        public SortStatus SortStatus
        {
            get
            {
                var description = m_Owner == null ? null : m_Owner.SortedFields.FirstOrDefault(x => x.Field == this);

                if (description == null)
                {
                    return SortStatus.NotSorted;
                }

                return description.Direction == System.ComponentModel.ListSortDirection.Descending ? SortStatus.Descending : SortStatus.Ascending;
            }
        }

        /// <summary>Whether the cells of the field may be edited, after falling back on the grid's settings.</summary>
        public bool AllowEditResolved
        {
            get { return Settings.AllowEdit ?? (GridSettings != null ? GridSettings.AllowEdit : null) ?? false; }
        }

        /// <summary>The width of the cells: the cell width set on the field or the grid, else the label width; NaN when none is set.</summary>
        public double CellWidthResolved
        {
            get { return Resolve(s => s.CellWidth) ?? Resolve(s => s.LabelWidth) ?? double.NaN; }
        }

        /// <summary>The width of the label: the label width set on the field or the grid, else the cell width; NaN when none is set.</summary>
        public double LabelWidthResolved
        {
            get { return Resolve(s => s.LabelWidth) ?? Resolve(s => s.CellWidth) ?? double.NaN; }
        }

        internal FieldLayout Owner
        {
            get { return m_Owner; }
            set { m_Owner = value; }
        }

        internal void ResetSettings()
        {
            m_Settings = new FieldSettings();
        }

        /// <summary>The comparer that orders values of this field.</summary>
        internal IComparer SortComparerResolved
        {
            get { return Settings.SortComparer ?? (GridSettings != null ? GridSettings.SortComparer : null) ?? ValueComparer.Default; }
        }

        /// <summary>The comparer that orders the group-by records of this field, or null.</summary>
        internal IComparer GroupByComparerResolved
        {
            get { return Settings.GroupByComparer ?? (GridSettings != null ? GridSettings.GroupByComparer : null); }
        }

        internal SummaryDisplayAreas SummaryDisplayAreaResolved
        {
            get { return Settings.SummaryDisplayArea ?? (GridSettings != null ? GridSettings.SummaryDisplayArea : null) ?? SummaryDisplayAreas.BottomFixed; }
        }

        internal Type EditorTypeResolved
        {
            get { return Settings.EditorType ?? (GridSettings != null ? GridSettings.EditorType : null); }
        }

        internal Type EditAsTypeResolved
        {
            get { return Settings.EditAsType ?? (GridSettings != null ? GridSettings.EditAsType : null) ?? DataType ?? typeof(object); }
        }

        internal Style EditorStyleResolved
        {
            get { return Settings.EditorStyle ?? (GridSettings != null ? GridSettings.EditorStyle : null); }
        }

        private FieldSettings GridSettings
        {
            get { return m_Owner != null && m_Owner.Grid != null ? m_Owner.Grid.FieldSettings : null; }
        }

        private double? Resolve(Func<FieldSettings, double?> setting)
        {
            return setting(Settings) ?? (GridSettings != null ? setting(GridSettings) : null);
        }
    }

    /// <summary>
    /// The fields of a field layout.
    /// </summary>
    public class FieldCollection : FieldLayoutItemCollection<Field>
    {
        internal FieldCollection(FieldLayout owner)
            : base(owner, (field, layout) => field.Owner = layout)
        {
        }

        /// <summary>
        /// The field bound to the property <paramref name="name"/>, or null.
        /// </summary>
        public Field this[string name]
        {
            get { return this.FirstOrDefault(x => x.Name == name); }
        }

        /// <summary>Numbers the fields after every change.</summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Index = i;
            }

            base.OnCollectionChanged(e);
        }
    }
}
