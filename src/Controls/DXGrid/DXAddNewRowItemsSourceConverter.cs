/*
 * Builds the list of choices for a column's combo box while a new row is being added. It maps the
 * column to an entity through the layout's row order and gathers elements already picked in the
 * new row for entities that come earlier in that order. It merges those picks, along with any
 * active tuners, into a clone of the screen's filters. It then asks the server for a selection and
 * lists the entity's active elements under the selection that targets it. It returns an empty list
 * when the input is invalid or the server call throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Data;
using BoardSharedStructures;
using BoardClientLibrary.DataStructures;
using BoardBaseClasses;
using BoardUtilities;
using BoardServerInterface;
using DevExpress.Xpf.Grid;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Calcul la liste des éléments affichés dans le combo box en cours d'édition d'un Add new row.
    /// </summary>
    public class DXAddNewRowItemsSourceConverter : DXBaseMultiBindingConverter<DXAddNewRowItemsSourceConverter>
    {
        /// <summary>
        /// Calcul le résultat.
        /// </summary>
        /// <param name="values">[Obligatoire] [Type = BoardGridColumn] Colonne de la grille.</param>
        /// <param name="values">[Obligatoire] [Type = DXGridControl] Grille à laquelle appartient la colonne.</param>
        /// <param name="targetType">Type de la propriété cible.</param>
        /// <param name="parameter">Non utilisé.</param>
        /// <param name="culture">Culture cible du convertisseur.</param>
        /// <returns>
        /// Liste des éléments affichés dans le combo box. Liste vide si la colonne ou la grille n'est pas valide.
        /// </returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            DXGridControl dxGridControl = values[1] as DXGridControl;
            BoardGridColumn boardColumn = values[0] as BoardGridColumn;
            if (dxGridControl != null && boardColumn != null)
            {
                CoreLayout coreLayout = dxGridControl.Layout.CoreLayout;
                // The column's VisibleIndex is used as an index into ByRowIdx, so column N edits
                // the entity at row position N.
                int eIdx = coreLayout.ByRowIdx[boardColumn.VisibleIndex];
                DataDictionary dicoCourant = BoardContext.Current.GetDataDictionary(coreLayout.DatabaseName);
                // If the entity is unknown to the database dictionary or the owner screen is gone,
                // control falls through to the empty list at the end.
                if (dicoCourant.Entities.ContainsKey(eIdx) && BoardContext.Current.DoesTheScreenExist(dxGridControl.OwnerScreen))
                {
                    MouseManager.SetWait();
                    // Only entities placed before the edited one constrain the list. For example,
                    // with ByRowIdx [5, 8, 12] and entity 12 being edited, bounder is 2. Picks for
                    // 5 and 8 are kept, and picks in columns of 12 are ignored. An entity missing
                    // from ByRowIdx gives IndexOf −1, which also passes the test.
                    int bounder = dxGridControl.Layout.CoreLayout.ByRowIdx.IndexOf(eIdx);
                    // Maps each entity index to its distinct picked element indexes; the check at
                    // 97 drops duplicates coming from several columns.
                    SortedDictionary<int, List<int>> addNewRowValues = new SortedDictionary<int, List<int>>();
                    // If the new-item row is not a DataRowView, no picks are gathered and only
                    // screen filters and tuners apply.
                    DataRowView currentValues = dxGridControl.Grid.GetRow(GridControl.NewItemRowHandle) as DataRowView;
                    if (currentValues != null)
                    {
                        foreach (BoardGridColumn col in (IEnumerable<GridColumn>)dxGridControl.Grid.Columns)
                        {
                            NewRowValue nrv = (NewRowValue)currentValues[col.PositionInDataTable];
                            if (nrv != null && nrv.UnformattedValue is Element && nrv.EntityIdx > 0 && coreLayout.ByRowIdx.IndexOf(nrv.EntityIdx) < bounder)
                            {
                                Element val = (Element)nrv.UnformattedValue;
                                if (!addNewRowValues.ContainsKey(nrv.EntityIdx))
                                {
                                    addNewRowValues.Add(nrv.EntityIdx, new List<int>());
                                }
                                if (!addNewRowValues[nrv.EntityIdx].Contains(val.Idx))
                                {
                                    addNewRowValues[nrv.EntityIdx].Add(val.Idx);
                                }
                            }
                        }
                    }
                    // Tuners and new-row values are merged into the clone returned by Clone, not
                    // into the filters object held by the screen.
                    ClientFilters CFilt = BoardContext.Current.GetScreen(dxGridControl.OwnerScreen).Filters.Clone();
                    IATOContainer tunerContainer = dxGridControl.GetMyATOContainer();
                    // Only tuners that are set and have a selected entity count, and only when
                    // their container is active.
                    if (tunerContainer != null && tunerContainer.IsActive)
                    {
                        IEnumerable<TunerElement> tunerElements = from tuner in tunerContainer.Tuners
                            where tuner.IsSet && tuner.SelectedEntity != null
                            select new TunerElement(tuner.DataBaseName, tuner.SelectedEntity, tuner.SelectedElement);
                        List<TunerElement> tunersElementsSelected = new List<TunerElement>(tunerElements);
                        ClientFilters.ConvertTunersIntoPages(CFilt, tunersElementsSelected);
                    }
                    // This runs after tuners are turned into pages, so tuner choices also end up
                    // as selects.
                    CFilt = CFilt.ConvertPagesIntoSelects(CFilt);
                    ClientFilters.UpdateFilters(coreLayout.DatabaseName, CFilt, addNewRowValues);
                    SelectResponse sel;
                    try
                    {
                        // InsertRowBasedOn maps an entity index to a cube name. The based-on call
                        // is used only when that cube exists in the dictionary; otherwise a plain
                        // selection runs.
                        IntStringHashtable associations = ((DataViewLayout)(dxGridControl.Layout)).InsertRowBasedOn;
                        if (associations.ContainsKey(eIdx) && dicoCourant.Cubes.Any((Cube x) => x.Name == associations[eIdx]))
                        {
                            sel = ServiceLocator.BoardServerService.GetFiltersBasedOn(coreLayout.DatabaseName, CFilt, eIdx, associations[eIdx]);
                        }
                        else
                        {
                            sel = BoardServerInterface.BoardServerInterface.ExecuteSelection(CFilt, coreLayout.DatabaseName);
                        }
                    }
                    catch
                    {
                        // Any exception from either server call yields an empty list; the finally
                        // block still clears the wait cursor.
                        return new List<Element>();
                    }
                    finally
                    {
                        MouseManager.SetToNull();
                    }
                    ServerFilters sFilt = null;
                    if (sel != null)
                    {
                        sFilt = sel.ServerFilters;
                    }
                    EntityElementsList entElements = new EntityElementsList(dicoCourant.Entities[eIdx], coreLayout.DatabaseName, string.Empty, SearchOption.All);
                    entElements.ClientFilters = CFilt;
                    // selections is null when there is no response or it carries no server
                    // filters, and then the entity's full active list is used.
                    List<FilterParams> selections = ((sFilt != null) ? sFilt.Selections[coreLayout.DatabaseName] : null);
                    List<Element> result = null;
                    if (selections == null)
                    {
                        result = entElements.GetActiveElements();
                    }
                    else
                    {
                        // If several selections target the edited entity, the last one wins. If
                        // none targets it, the entity's full active element list is used.
                        foreach (FilterParams prof2 in selections)
                        {
                            if (prof2.EntityIdx == eIdx)
                            {
                                result = entElements.GetActiveElements(prof2);
                            }
                        }
                    }
                    // This also covers GetActiveElements(prof2) returning null.
                    if (result == null)
                    {
                        result = entElements.GetActiveElements();
                    }
                    MouseManager.SetToNull();
                    return result;
                }
            }
            return new List<Element>();
        }
    }
}
