/*
 * Hosts data entry against a layout without a visible grid. The parameterised constructor builds a
 * BoardDataTable from a layout response, using a horizontal or vertical table builder and an
 * analysis of the layout's blocks. UpdateCells finds cells in that table by row and column
 * position and writes new values into them. Most remaining interface members are empty or return
 * fixed values, so this host never reports edited cells, locked totals, color overrides, an owner
 * screen or a container. The parameterless constructor creates only the configuration properties,
 * leaving Layout, Table and the analysis unset.
 */
using System;
using System.Windows;
using System.Data;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using System.Collections.Generic;
using System.Collections;
using LayoutAnalysis;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    public class SLMiniDataViewForDataEntry : IDataEntryDataview, IBoardToolboxControl, IDataEntryEngineHost, IATOContainedElement, IDataEntryEngineHostAppearance
    {
        /// <summary>
        /// Optional dictionary; when it is null, the constructor fetches the current context's
        /// dictionary for the layout's database instead.
        /// </summary>
        private readonly DataDictionary _dd;

        /// <summary>
        /// Creates the configuration object that the parameterised constructor reaches through
        /// this() before setting FlattenGroups on it.
        /// </summary>
        public SLMiniDataViewForDataEntry()
        {
            DataViewConfigurationProperties = new DataViewConfigurationProperties();
        }

        public SLMiniDataViewForDataEntry(CoreLayout coreLayout, LayoutResponse layoutResponse, ClientFilters filters,  bool flattenGroups, DataDictionary dd=null) : this()
        {
            _dd = dd;

            Layout = new DataViewLayout(coreLayout.DatabaseName) {CoreLayout = coreLayout};
            Result = layoutResponse;

            ClientFilters = filters;

            this.DataViewConfigurationProperties.FlattenGroups = flattenGroups;

            // build the data structure

            AbstractDataTableBuilder _builder;
            // Any alignment other than Horizontal, including future values, gets the vertical
            // builder.
            if (Layout.CoreLayout.Align == AlignDirection.Horizontal)
            {
                _builder = new DefaultDataTableBuilder();
            }
            else
            {
                _builder = new DefaultVerticalDataTableBuilder();
            }

            // The analysis must exist before the table is built because the builder takes it as an
            // argument.
            _lastLayoutAnalysis = LayoutAnalysis.LayoutAnalysis.GetLayoutAnalysisAll(_dd ?? BoardContext.Current.GetDataDictionary(Layout.CoreLayout.DatabaseName), Layout.CoreLayout, ClientFilters);

            // dd is passed exactly as given, so the builder receives null when no dictionary was
            // supplied, even though the analysis above used the context's dictionary.
            Table = _builder.BuildDataStructure(null,
                Layout.CoreLayout, Result,  this.DataViewConfigurationProperties, null, _lastLayoutAnalysis, dd);

        }

        public Layout Layout { get; set; }
        public DataViewConfigurationProperties DataViewConfigurationProperties { get; set; }
        public IDataViewConfigurationProperties DataViewProperties 
        {
            get
            {
                return this.DataViewConfigurationProperties;
            }
        }
        public LayoutResponse Result { get; set; }
        public Guid OwnerScreen { get; set; }
        /// <summary>
        /// Always null, so callers get no owner screen object from this host.
        /// </summary>
        public Screen OwnerScreenObj { get { return null; } }
        public ClientFilters CurrentScreenFilters { get; set; }
        /// <summary>
        /// Identifies Data View
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// This represents the data this layout would like to display
        /// </summary>
        public BoardDataTable Table { get; set; }

        public bool IsControlReadyForThumbnail
        {
            get { return true; }
        }

        public ClientFilters ClientFilters { get; set; }

        /// <summary>
        /// Scans the table linearly. A row is chosen by the RowPosition of its first item, then the
        /// first item in it whose ColumnPosition matches is returned. Rows whose first item is not
        /// a BoardDataViewValue never match; null means no match.
        /// </summary>
        public BoardDataViewValue GetBoardValueFromCoordinates(int row, int col)
        {
            foreach (DataRow dataRow in Table.Rows)
            {
                if (dataRow[0] is BoardDataViewValue && ((BoardDataViewValue)dataRow[0]).RowPosition == row)
                {
                    for (int i = 0; i < dataRow.ItemArray.Length; i++)
                    {
                        if (dataRow[i] is BoardDataViewValue && ((BoardDataViewValue)dataRow[i]).ColumnPosition == col)
                        {
                            return (BoardDataViewValue)dataRow[i];
                        }
                    }
                }
            }

            return null;
        }

        public void PrepareForPrinting()
        {
            // nothing to do here
        }

        public void PrintingCompleted()
        {
            // nothing to do here
        }

        public List<BoardDataViewValue> UpdateCells(List<SpreadCellChangedClass> cells, bool ignoreOldValues)
        {
            var retVal = new List<BoardDataViewValue>();

            // Null or empty input returns an empty list, never null.
            if (cells == null || cells.Count == 0)
            {
                // issue array is empty
                return retVal;
            }

            foreach (var sc in cells)
            {
                // Uses the table's own coordinate lookup rather than the method of this class.
                var currentCell = Table.GetBoardValueFromCoordinates(sc.Row, sc.Col);
                if (currentCell != null)
                {
                    // When old values are not ignored, each cell's original value is set from the
                    // change. Otherwise the change's OldValue is overwritten with the cell's
                    // current original value, so the caller's list is modified.
                    if (!ignoreOldValues)
                    {
                        // update the original value of the cell 
                        currentCell.SetOriginalValue(true, sc.OldValue);
                    }
                    else
                    {
                        sc.OldValue = currentCell.OriginalValue;
                    }

                    // update the unformatted value of the cell
                    currentCell.SetUnformattedValue(Layout.CoreLayout.Blocks[currentCell.ColumnAttribute.BlockID],sc.NewValue);

                    // Only cells that were found are returned, in input order; unmatched
                    // coordinates are skipped without an error.
                    retVal.Add(currentCell);
                }
            }

            return retVal;
        }


        public void LayoutResult()
        {
        }

        public void UndoDataEntry()
        {
            // not applicable for this type of data view
        }

        /// <summary>
        /// Fixed answers: this host never reports locked totals or edited cells.
        /// </summary>
        public bool HasLockedTotals(Guid id)
        {
            return false;
        }

        public bool CellTotalHasBeenEdited(BoardDataViewValue value)
        {
            return false;
        }

        public bool CellHasBeenEdited(BoardDataViewValue value)
        {
            return false;
        }

        /// <summary>
        /// Null brushes mean no background or foreground override for any cell.
        /// </summary>
        public Brush GetOverriedBackground(BoardDataViewValue value)
        {
            return(null);         
        }

        public Brush GetOverriedForeground(BoardDataViewValue value)
        {
            return( null);
        }

        // called when we want to prepare the control for maximiziation 
        public void SetControlForMaximization()
        {
            // nothing needs to be done
        }

        public IATOContainer GetMyATOContainer()
        {
             return(null);
        }
      
        /// <summary>
        /// Readonly and assigned only by the parameterised constructor, so it stays null after the
        /// parameterless one.
        /// </summary>
        private readonly Dictionary<Guid, LayoutBlockParams> _lastLayoutAnalysis;
        public Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis { get { return(_lastLayoutAnalysis); } }

        public bool DontApplyFiltersToScreen
        {
            get { return(false); }
        }

        public void OpenDataEntryHelper(BoardDataViewValue value)
        {
           // nothing to do here
        }

        public void NotifyDataEntryStatus()
        {
            // nothing to do here
        }

        public bool IgnoreMaster
        {
            get { return(false); }
        }

        /// <summary>
        /// Throws NullReferenceException if Layout was never set, as happens after the
        /// parameterless constructor.
        /// </summary>
        public CoreLayout GetLayoutToAddToLayoutProxy()
        {
            return Layout.CoreLayout;
        }

        public void SendToBack()
        {
            // nothing to do here
        }

        public void BringToFront()
        {
            // nothing to do here
        }

        public void SendToBack(IEnumerable<UIElement> list)
        {
           // nothing to do here
        }

        public void BringToFront(IEnumerable<UIElement> list)
        {
            // nothing to do here
        }
    }
}
