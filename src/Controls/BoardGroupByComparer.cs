/*
 * Orders Infragistics group-by records by a value read from the data view's result matrix, so
 * groups follow the direction of the grid's first non-group sort field. The comparer holds its
 * view only through a weak reference set via MyDataView. Compare reads the view's Result, Layout,
 * Grid and Table on every call, and GetValue scans the result's row attributes to find each
 * group's data row. When the layout's DownTotal flag is off, or any needed piece is missing, the
 * pair compares equal.
 */
using BoardSharedStructures;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Linq;

namespace BoardToolbox.Controls
{
    public class BoardGroupByComparer : IComparer
    {
        #region campi dati privati

        /// <summary>
        /// Weak so the comparer does not keep a data view alive; once the view is collected the
        /// getter yields null and Compare returns 0.
        /// </summary>
        private WeakReference _myDataView;

        #endregion campi dati privati

        #region proprietà pubbliche

        /// <summary>
        /// Data View corrente assegnata al comparer in modo da recuperare tutto quello che mi serve
        /// </summary>
        public DataViewAbstractControl MyDataView
        {
            get
            {
                return (DataViewAbstractControl)(_myDataView.IsAlive ? _myDataView.Target : null);
            }

            set
            {
                _myDataView = new WeakReference(value);
            }
        }

        #endregion

        #region metodi pubblici

        /// <summary>
        /// Metodo di comparazione
        /// </summary>
        /// <param name="x1">Oggetto X</param>
        /// <param name="y1">Oggetto Y</param>
        /// <returns>Int comparativo</returns>
        public int Compare(object x1, object y1)
        {
            DataViewAbstractControl myDataView = MyDataView;

            // Ordering applies only to down-total layouts; in every other case the method falls
            // through to 0 and leaves the grid's order as it is.
            if (myDataView != null && myDataView.Result != null && myDataView.Layout != null && myDataView.Layout.CoreLayout.DownTotal)
            {
                FieldSortDescription firstSortDefinition = myDataView.Grid.DefaultFieldLayout.SortedFields.FirstOrDefault(sf => !sf.IsGroupBy);

                if (firstSortDefinition != null && myDataView.Table.Rows.Count >= 1)
                {
                    GroupByValue cellX = ((GroupByRecord)x1).Value as GroupByValue;
                    GroupByValue cellY = ((GroupByRecord)y1).Value as GroupByValue;

                    // The first table row supplies, through its ColumnPosition, the result column
                    // that holds the sorted field's values.
                    BoardDataViewValue firstCell = myDataView.Table.Rows[0][firstSortDefinition.Field.Index] as BoardDataViewValue;

                    if (cellX != null && cellY != null && firstCell != null)
                    {
                        // A data row on either side is pushed after the other; if both are data
                        // rows, they compare equal.
                        if (myDataView.Result.SpreadRowAttributes[cellX.RowPosition].LTVGtype == LTVGenum.Data)
                        {
                            return myDataView.Result.SpreadRowAttributes[cellY.RowPosition].LTVGtype == LTVGenum.Data ? 0 : 1;
                        }

                        if (myDataView.Result.SpreadRowAttributes[cellY.RowPosition].LTVGtype == LTVGenum.Data)
                        {
                            return -1;
                        }

                        IComparable Xval = GetValue(myDataView, firstCell.ColumnPosition, cellX);
                        IComparable Yval = GetValue(myDataView, firstCell.ColumnPosition, cellY);

                        // A null value means no data row was found for that group, and the pair
                        // then compares equal. Example: ascending with X = 10.0 and Y = 25.0 gives
                        // a negative result, so X comes first; descending swaps the operands, so X
                        // comes after.
                        if (Xval != null && Yval != null)
                        {
                            if (firstSortDefinition.Direction != ListSortDirection.Ascending)
                            {
                                return Yval.CompareTo(Xval);
                            }

                            return Xval.CompareTo(Yval);
                        }
                    }
                }
            }

            return 0;          
        }

        #endregion

        #region metodi privati

        private static IComparable GetValue(DataViewAbstractControl dw, int columnPosition, GroupByValue groupByValue)
        {
            // Takes the first row at or after the group's label row that belongs to the same
            // entity and is a data row, and returns its value in the given column; an empty cell
            // counts as 0.0, and no match returns null.
            int elementId = dw.Result.SpreadRowAttributes[groupByValue.LabelRowPosition].EntityIdx;

            IComparable cmpValue = null;

            for (int i = groupByValue.LabelRowPosition; i < dw.Result.SpreadRowAttributes.Length; i++)
            {
                if (dw.Result.SpreadRowAttributes[i].EntityIdx == elementId && dw.Result.SpreadRowAttributes[i].LTVGtype == LTVGenum.Data)
                {
                    cmpValue = (dw.Result.Values[i, columnPosition] ?? 0.0) as IComparable;
                    break;
                }
            }

            return cmpValue;
        }

        #endregion
    }
}
