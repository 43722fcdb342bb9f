using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUtilities;
using GalaSoft.MvvmLight.Messaging;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Implements a multi value converter to give direct access to the unformatted value of the previous hierarchy in a New Row.
    /// </summary>
    public class AddNewRowItemsSourceConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// This function perfoms a conversion between the UnformattedValue and the value used to display it in the AddNewRowCell.
        /// </summary>
        /// <param name="values">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects values[0] to be the new row's cell value and values[1] the grid control; any
            // other types fall through to the null return at the end.
            NewRowValue selectedEntity = values[0] as NewRowValue;
            DataViewAbstractControl gridControl = values[1] as DataViewAbstractControl;

            if (selectedEntity != null && gridControl != null)
            {
                var layout = gridControl.Layout.CoreLayout;
                DataDictionary dict = BoardContext.Current.GetDataDictionary(layout.DatabaseName);
                // Skips the lookup when the entity is not in the database dictionary or the owning
                // screen no longer exists, returning null so no server call is made.
                if (dict.Entities.ContainsKey(selectedEntity.EntityIdx) && BoardContext.Current.DoesTheScreenExist(gridControl.OwnerScreen))
                {
                    // Setting the wait cursor here to indicate the user should wait for the system to load new items
                    MouseManager.SetWait();
                    // Converting the row to an index to be used when parsing through the clientFilters cubes
                    var selectedRowIndex = gridControl.Layout.CoreLayout.ByRowIdx.IndexOf(selectedEntity.EntityIdx);
                    // Defining a Dictionary of EntityIdx and a list of ElementIdx in the selected New Row
                    SortedDictionary<int, List<int>> selectedNewRowData = new SortedDictionary<int, List<int>>();

                    // Gridcontrol is treated like a DataPresenter in this instance to parse through each value in the New Row.
                    // If it is an element and the entityidx of the value is in a higher hierarchy than the selected entity, it gets added to the SortedDictionary.
                    // The ElementIdx is added to the SortedDictionary as a list for the associated entity, if the EntityIdx is already in the Sorted Dictionary then checking before adding.
                    foreach (Field f in gridControl.Grid.DefaultFieldLayout.Fields)
                    {
                        // Reads every cell of the current add record, so members chosen in other
                        // columns of the same new row narrow the list offered here.
                        NewRowValue thisCell = gridControl.Grid.RecordManager.CurrentAddRecord.Cells[f].Value as NewRowValue;
                        // Only element values of entities placed before the selected entity in the
                        // row order are kept; later entities and text or empty cells do not filter
                        // this drop-down.
                        if (thisCell != null && thisCell.UnformattedValue is Element && thisCell.EntityIdx > 0 && layout.ByRowIdx.IndexOf(thisCell.EntityIdx) < selectedRowIndex)
                        {
                            var thisElement = (Element)thisCell.UnformattedValue;
                            // The sorted dictionary keys by entity and holds each element index at
                            // most once, so a member repeated across columns is sent only once.
                            if (!selectedNewRowData.ContainsKey(thisCell.EntityIdx))
                            {
                                selectedNewRowData.Add(thisCell.EntityIdx, new List<int>());
                            }
                            if (!selectedNewRowData[thisCell.EntityIdx].Contains(thisElement.Idx))
                            {
                                selectedNewRowData[thisCell.EntityIdx].Add(thisElement.Idx);
                            }
                        }
                    }

                    // Cloning the clientFilters to be used for the SelectionChange being sent to the server so no live filters are updated.
                    var clientFilters = Cloner.Clone(BoardContext.Current.GetScreen(gridControl.OwnerScreen).Filters);
                    // Setting the Tuner Elements to the clientFilters Selections
                    IATOContainer atoCont = gridControl.GetMyATOContainer();
                    // Active selector values are added as page filters only when the container
                    // exists and is active; selectors that are unset or have no entity are left
                    // out.
                    if (atoCont != null && atoCont.IsActive)
                    {
                        var Tuners = new List<TunerElement>();
                        Tuners.AddRange(from tuner in atoCont.Tuners
                                        where tuner.IsSet && tuner.SelectedEntity != null
                                        select new TunerElement(tuner.DataBaseName, tuner.SelectedEntity, tuner.SelectedElement));
                        // This works on the cloned filters, so the screen's live filters keep
                        // their state.
                        ClientFilters.ConvertTunersIntoPages(clientFilters, Tuners);
                    }
                    // Setting the Page filters to the Selection Filters per client request, all our New Row based cubes are typically loaded into Select filters first.
                    clientFilters = ClientFiltersExtensions.ConvertPagesIntoSelects(clientFilters, clientFilters);

                    // Update the filters with the Selected element in the New Row
                    ClientFilters.UpdateFilters(layout.DatabaseName, clientFilters, selectedNewRowData);
                    // Set in both branches of the try; if either call throws, the method returns
                    // early, so resp is always assigned past this block.
                    SelectResponse resp;
                    try
                    {
                        // Retrieving the hashmap that provides the Cube to use for the selected entity being manipulated.
                        IntStringHashtable hash = ((DataViewLayout)gridControl.Layout).InsertRowBasedOn;
                        // Uses the configured cube only when the mapping has this entity and the
                        // cube name is in the dictionary; otherwise a plain selection runs on the
                        // same filters.
                        if (hash.ContainsKey(selectedEntity.EntityIdx) && dict.Cubes.Any(x => x.Name == hash[selectedEntity.EntityIdx]))
                        {
                            resp = ServiceLocator.BoardServerService.GetFiltersBasedOn(layout.DatabaseName, clientFilters, selectedEntity.EntityIdx, hash[selectedEntity.EntityIdx], true);
                        }
                        else
                        {
                            resp = BoardServerInterface.BoardServerInterface.ExecuteSelection(clientFilters, layout.DatabaseName);
                        }
                    }
                    catch
                    {
                        // Any failure of the server call gives an empty list, so the drop-down
                        // shows no members rather than the binding failing.
                        return new List<Element>();
                    }
                    finally
                    {
                        // The cursor is reset even when the call throws, so the wait cursor is
                        // never left on after a failure.
                        MouseManager.SetToNull();
                    }

                    // Server filters is set to the server filters of the response object if it is not null, otherwise it remains null.
                    ServerFilters serverFilters = null;
                    if(resp != null)
                    {
                        serverFilters = resp.ServerFilters;
                    }

                    // Creating an EntityElementsList that is a copy of Selection filters but containing the dependencies specified.
                    var entityElementsList = new EntityElementsList(dict.Entities[selectedEntity.EntityIdx], layout.DatabaseName, string.Empty, BoardUtilities.SearchOption.ANYWHERE)
                    {
                        ClientFilters = clientFilters,
                    };

                    // With no response or no server filters this stays null, and all active
                    // elements of the entity are offered unfiltered.
                    List<FilterParams> SelectedServerFilteredEntities = serverFilters == null ? null : serverFilters.Selections[layout.DatabaseName];

                    List<Element> items = null;
                    if (SelectedServerFilteredEntities == null)
                    {
                        items = entityElementsList.GetActiveElements(null);
                    }
                    else
                    {
                        // If several filter entries match the entity, the last one wins; if none
                        // match, all active elements of the entity are offered.
                        foreach (var fp in SelectedServerFilteredEntities)
                        {
                            if (fp.EntityIdx == selectedEntity.EntityIdx)
                            {
                                items = entityElementsList.GetActiveElements(fp);
                            }
                        }
                    }
                    if (items == null)
                    {
                        items = entityElementsList.GetActiveElements(null);
                    }

                    // Resets the cursor again after the element lookup, which also runs under the
                    // wait cursor.
                    MouseManager.SetToNull();
                    return items;
                }
            }
            // Null is returned when the inputs are missing or of the wrong type, or when the
            // entity or screen is not found.
            return null;
        }
        /// <summary>
        /// This function is not used with this application.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The drop-down list is only produced for display; it is never written back.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
