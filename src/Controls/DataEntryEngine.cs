/*
 * Drives data entry for a host view control. It forwards layout, result, table and analysis
 * requests to the host, and turns edited cells, queued new rows and simulated changes into server
 * calls run on background workers. Commit, CommitDataEntryChanges and PerformDataEntryBasedOn each
 * raise BoardContext.Current.RunningDataEntries, set _commitingDataEntry, disable the owner
 * screen's designer children and show a wait cursor before the work starts. DataEnrtryCompleted or
 * DataEntryFailed then restore that state, store the new LayoutResponse or undo the edits, and may
 * run the OnOpen trigger procedure. Dispose defers dropping the host while a worker is busy, and
 * ManageDeferredDisposal finishes it when the work ends.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardProcedures;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSharedStructures.Security;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight.Messaging;
using Procedures;
using ViewModelUtils;
using ServerActions = BoardServerInterface.ServerActions;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The class is not partial, so the collections it edits (_editedCells, _newRows,
    /// _simulatedCells, the algorithm and locked-total lists) and flags such as _commitingDataEntry
    /// come from DataEntryEngineBase.
    /// </summary>
    public class DataEntryEngine : DataEntryEngineBase, IDisposable
    {

        #region Private Fields

        /// <summary>
        /// Every operation reads layout, result, screen and procedure settings through the host. It
        /// becomes null only through Dispose, either at once or, while a worker runs, later in
        /// ManageDeferredDisposal.
        /// </summary>
        IDataEntryEngineHost _control;

        #endregion

        #region Ctor

        public DataEntryEngine(IDataEntryEngineHost control)
        {
            _control = control;

            // This is the first run of the same helper processing that Reset repeats after it
            // clears the reverse, validation and refreshable algorithm lists.
            ProcessAlgoritmHelpers();
        }

        #endregion

        #region base overrides

        /// <summary>
        /// These overrides give the base class its inputs by forwarding to the host;
        /// GetLayoutResponse maps to the host's GetResult, and Reset uses a null response from it
        /// to skip host notifications.
        /// </summary>
        public override Layout GetLayout()
        {
            return _control.GetLayout();
        }

        public override LayoutResponse GetLayoutResponse()
        {
            return _control.GetResult();
        }

        public override IBoardDataTable GetTable()
        {
            return _control.GetTable();
        }

        public override Dictionary<Guid, LayoutBlockParams> GetLastLayoutAnalysis()
        {
            return _control.GetLastLayoutAnalysis();
        }
        
        public override void Initiliaze()
        {
 	         base.Initiliaze();
             // The message payload is ignored: any PerformDataEntryBasedOnDXMessage replays the
             // base ChangedCells through PerformDataEntryBasedOn. Dispose unregisters this
             // handler.
             Messenger.Default.Register<PerformDataEntryBasedOnDXMessage>(this, m => PerformDataEntryBasedOn(ChangedCells));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the background save was started; the outcome arrives later in
        /// DataEnrtryCompleted or DataEntryFailed. A false return means nothing was sent.
        /// </summary>
        public bool Commit(bool disableRefresh)
        {
            // The counter goes up before any check, so every early return must bring it down
            // again; on the started path the completion or failure handler does that.
            BoardContext.Current.RunningDataEntries++;
            // The checks short-circuit in order. Layout is tested for null before CheckDESecurity
            // reads Layout.CoreLayout, and the two checks that can show message boxes,
            // CheckDESecurity and Validate, come last, so the user sees a dialog only when nothing
            // else already rules the save out.
            if (_control.Layout == null ||
                _control.Result == null ||
                _commitingDataEntry ||
                !HasCellsToSave ||
                !CheckDESecurity(_control.Layout.CoreLayout.DatabaseName) ||
                !Validate())
            {
                BoardContext.Current.RunningDataEntries--;
                return false;
            }

            // Item1 is the layout to send and Item2 the filters, both built by GetDataEntryParams
            // with the master selection and ATO container applied.
            var tuple = GetDataEntryParams();
            CoreLayout cLayout = tuple.Item1;
            string database = cLayout.DatabaseName;
            ClientFilters filters = tuple.Item2;

            ClientFilters newRowFilters = null;

            // newRowFilters stays null when the owner screen no longer exists; then the ATO tuner
            // step below is skipped and InsertRows receives null filters.
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen))
            {
                newRowFilters = Cloner.Clone(BoardContext.Current.GetScreen(_control.OwnerScreen).Filters);
                
            }

            IATOContainer cont = _control.GetMyATOContainer();
            // Only an active ATO container contributes. Each tuner that is set and has a selected
            // entity becomes a TunerElement of database, entity and element, and
            // ConvertTunersIntoPages applies them to the filters used for new rows only; the
            // filters for updated cells are left as they are.
            if (cont != null && cont.IsActive && newRowFilters != null)
            {
                // Filter for ATO Tuner for new rows
                List<TunerElement> tunerNewRowFilters = new List<TunerElement>();
                tunerNewRowFilters.AddRange(cont.Tuners.Where(tuner => tuner.IsSet && tuner.SelectedEntity != null).Select(tuner => new TunerElement(tuner.DataBaseName, tuner.SelectedEntity, tuner.SelectedElement)));
                ClientFilters.ConvertTunersIntoPages(newRowFilters, tunerNewRowFilters);
            }

            // CAREFUL: BACKGROUND WORKER
            bool hasBlobs = false;
            // DoWork runs off the UI thread and captures hasBlobs, triggerValues, cLayout,
            // database and filters. UI-bound work such as FlowDocument serialization is therefore
            // marshalled through UIDispatcher below.
            BoardBackgroundWorker<object, LayoutResponse> bgw = new BoardBackgroundWorker<object, LayoutResponse>();
            // One DataEntryCell per saved cell or inserted row, filled only when the host has an
            // OnOpenCoreProcedure. The completion handler hands the list to that trigger.
            List<DataEntryCell> triggerValues = new List<DataEntryCell>();
            bgw.DoWork += (o, workEvents) =>
            {
                // Dispose reads this flag to decide whether it may drop the host now or must leave
                // that to ManageDeferredDisposal.
                _isBackgroundWorkerBusy = true;
                List<SpreadCellChangedClass> cells = new List<SpreadCellChangedClass>();
                foreach (BoardDataViewValue editedCell in _editedCells)
                {
                    // Probable attack in data entry. 
                    try
                    {
                        // A cell is sent only when it has both attributes and passes the same
                        // editability test CantDoDeOnCell uses: block permission from the last
                        // analysis, the host table and the block's locked totals. Other cells are
                        // skipped without any message.
                        if (editedCell.RowAttribute != null &&
                        editedCell.ColumnAttribute != null &&
                        DataViewUtils.CellIsEditable(editedCell, _control.Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(_control.LastLayoutAnalysis, _control.Layout.CoreLayout, _control.Layout.CoreLayout.Blocks[editedCell.ColumnAttribute.BlockID], editedCell.ColumnAttribute.ColumnType), false, _control.LastLayoutAnalysis, _control.Table, _control.HasLockedTotals(editedCell.ColumnAttribute.BlockID)))
                        {
                            // Data-block edits become cell updates or BLOB uploads. Entity-block
                            // edits become new elements.
                            if (_control.Layout.CoreLayout.Blocks[editedCell.ColumnAttribute.BlockID].IsDataBlock)
                            {
                                if (_control.DataViewProperties.OnOpenCoreProcedure != null)
                                {
                                    // The trigger selection joins the row's and the column's
                                    // drill-down pairs. For example, a row on entity 3, element
                                    // 12, and a column on entity 5, element 2, give selections
                                    // (3,12) and (5,2).
                                    List<LayoutEntityByPage> list = LayoutUtilities.CreateListDrillDownFrom(_control.Layout.CoreLayout,
                                                                                     _control.Result,
                                                                                     editedCell.RowAttribute);
                                    list.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(_control.Layout.CoreLayout, _control.Result, editedCell.ColumnAttribute));
                                    var triggerValue = new DataEntryCell();
                                    triggerValue.Selections.AddRange(list.Select(x => new TypedPair<int, int>(x.EntityIdx, x.CurrentElementIdx)));
                                    triggerValues.Add(triggerValue);
                                }

                                // Row, column and original value are always set; how NewValue is
                                // set depends on the column type below.
                                var cell = new SpreadCellChangedClass { Row = editedCell.RowPosition, Col = editedCell.ColumnPosition, OldValue = editedCell.OriginalValue };

                                if (editedCell.ColumnAttribute.ColumnType == ColumnTypeEnum.Date)
                                {
                                    // For date cells the base helper fills both old and new
                                    // values, replacing OldValue set above.
                                    DataEntryEngineBase.SetOldAndNewOnDateCell(editedCell, cell);
                                    cells.Add(cell);
                                }
                                else if (editedCell.ColumnAttribute.ColumnType == ColumnTypeEnum.Number)
                                {
                                    double res;
                                    
                                    // Empty text is sent as 0. Text that BoardTryParseNumber
                                    // accepts is sent as the parsed double. Text it rejects leaves
                                    // NewValue unassigned, but the cell is still added.
                                    if (string.IsNullOrEmpty(editedCell.UnformattedValue.ToString()))
                                    {
                                        cell.NewValue = 0;
                                    }
                                    else if (editedCell.UnformattedValue.ToString().BoardTryParseNumber(out res))
                                        cell.NewValue = res;
                                    
                                   
                                    cells.Add(cell);
                                }

                                else if (editedCell.ColumnAttribute.ColumnType == ColumnTypeEnum.BLOB)
                                {
                                    try
                                    {
                                        // BLOB cells are not added to cells. Their content goes
                                        // straight to SaveBLOBFile, and the cell only carries a
                                        // flag: 1 when content is saved, 0 when it is deleted. A
                                        // commit holding only BLOB edits therefore ends in
                                        // ExecuteLayoutToSpread rather than UpdateCells.
                                        cell.OldValue = 0;
                                        cell.NewValue = 1;
                                        // Causes the temporary media directory to be purged once
                                        // all server calls in this worker have run.
                                        hasBlobs = true;
                                        
                                        // A FlowDocument is a WPF DispatcherObject tied to the UI
                                        // thread, so it is serialized inside a synchronous Invoke
                                        // on that thread. The stream is rewound so the upload
                                        // reads from the start.
                                        var doc = editedCell.UnformattedValue as System.Windows.Documents.FlowDocument;
                                        if (doc != null)
                                        {
                                            BoardContext.Current.UIDispatcher.Invoke(DispatcherPriority.Normal,
                                                (DispatcherOperationCallback)(param0 =>
                                                {
                                                    using (Stream stream = SerializationHelper.SerializeToStream(doc))
                                                    {
                                                        if (stream.CanSeek)
                                                        {
                                                            stream.Position = 0;
                                                        }

                                                        BoardServerInterface.BoardServerInterface.SaveBLOBFile(cLayout.DatabaseName, stream, filters, cLayout, cell);
                                                    }
                                                    return null;
                                                }), null);
                                        }
                                        // For a BLOBPointer, Delete sends an empty stream with
                                        // NewValue 0; otherwise the local file is uploaded. When
                                        // the file does not exist, nothing is saved for this cell.
                                        var blob = editedCell.UnformattedValue as BLOBPointer;
                                        if (blob != null)
                                        {
                                            if (blob.Delete)
                                            {
                                                cell.NewValue = 0;
                                                using (var s = new MemoryStream())
                                                {
                                                    BoardServerInterface.BoardServerInterface.SaveBLOBFile(cLayout.DatabaseName, s, filters, cLayout, cell);
                                                }
                                            }
                                            else if (File.Exists(blob.Uri.LocalPath))
                                            {
                                                using (var stream = new FileStream(blob.Uri.LocalPath, FileMode.Open))
                                                {
                                                    if (stream.CanSeek)
                                                    {
                                                        stream.Position = 0;
                                                    }
                                                    BoardServerInterface.BoardServerInterface.SaveBLOBFile(cLayout.DatabaseName, stream, filters, cLayout, cell);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // Any BLOB failure is rewrapped with a localized message.
                                        // Whether it then reaches DataEntryFailed depends on the
                                        // handlers below: BoardException types are rethrown, and
                                        // everything else is ignored.
                                        throw new BoardClientException(string.Format(Localize.Me("save BLOB cell failed ({0})."), e.Message));
                                    }
                                }

                                else
                                {
                                    cell.NewValue = editedCell.UnformattedValue;
                                    cells.Add(cell);
                                }
                            }
                            else if (_control.Layout.CoreLayout.Blocks[editedCell.ColumnAttribute.BlockID].IsEntityBlock && _control.Layout.CoreLayout.ByRowIdx.Count > 0)
                            {
                                // This branch runs only when the layout has at least one by-row
                                // entity, because it reads the last one. Its trigger selection
                                // uses only the row drill-down.
                                if (this._control.DataViewProperties.OnOpenCoreProcedure != null)
                                {
                                    List<LayoutEntityByPage> list = LayoutUtilities.CreateListDrillDownFrom(
                                        _control.Layout.CoreLayout,
                                        _control.Result,
                                        editedCell.RowAttribute
                                    );

                                    var triggerValue = new DataEntryCell();
                                    triggerValue.Selections.AddRange(list.Select(x => new TypedPair<int, int>(x.EntityIdx, x.CurrentElementIdx)));
                                    triggerValues.Add(triggerValue);
                                }

                                // The new element is built on the innermost row entity. For
                                // example, with ByRowIdx [2, 7], lastIdx is 7, and the element is
                                // looked up at index 7 using the row's ElementIdx.
                                int lastIdx = _control.Layout.CoreLayout.ByRowIdx[_control.Layout.CoreLayout.ByRowIdx.Count - 1];

                                ATONewElement newRow = new ATONewElement
                                {
                                    EntityIdx = lastIdx,
                                    ThisElement = ServiceLocator.BoardServerService.GetElementByIdx(
                                        _control.Layout.CoreLayout.DatabaseName,
                                        lastIdx,
                                        editedCell.RowAttribute.ElementIdx)
                                };

                                // InsertNewElement runs only when the block is an EntityBlock and
                                // the edited value is an Element. Otherwise no server call is made
                                // for this cell, although its trigger selection was already
                                // recorded.
                                var block = _control.Layout.CoreLayout.Blocks[editedCell.ColumnAttribute.BlockID] as EntityBlock;
                                if (block != null && editedCell.UnformattedValue is Element)
                                {
                                    var newCell = new ATONewElement
                                    {
                                        EntityIdx = block.EntityIdx,
                                        ThisElement = (Element)editedCell.UnformattedValue
                                    };
                                    newRow.MoreAggElements.Add(newCell);
                                    BoardServerInterface.BoardServerInterface.InsertNewElement(_control.Layout.CoreLayout.DatabaseName, newRow);
                                }
                            }
                        }
                    }
                    catch (BoardException)
                    {
                        // If we got here, it means that something attempted to edit an invalid cell.
                        // This may happen when using ANTS and Copy/Paste from Excel, because we don't know what is being edited there. 
                        // Luckily, the error got caught BEFORE doing anything, and we could simply ignore it.
                        // Error will be rethrown, since changing behavior now might introduce other bugs.
                        throw;
                    }
                    catch { /* ignore exception */ }
                }

                // New rows are inserted one server call each, before the cell update below, so the
                // response fetched afterwards includes them.
                foreach (var row in _newRows)
                {
                    var prevalues = new BoardUtilities.GenericSerializableHashtable<string, object>();
                    foreach (string s in row.CubeValues.Keys)
                    {
                        var val = row.CubeValues[s];
                        // Null values become empty strings so the ToString calls below cannot
                        // fail. This writes back into the queued row value itself.
                        if (val.UnformattedValue == null) val.UnformattedValue = string.Empty;
                        if (val.ColumnAttribute.ColumnType == ColumnTypeEnum.Date)
                        {
                            DateTime dt;
                            // An unparseable date is sent as DateTime.MinValue rather than being
                            // left out.
                            prevalues.Add(s, DateTime.TryParse(val.UnformattedValue.ToString(), out dt) ? dt : DateTime.MinValue);
                        }

                        else if (val.ColumnAttribute.ColumnType == ColumnTypeEnum.Number)
                        {
                            double dt;
                            // Empty numbers become 0. Unparseable numbers leave the key out of
                            // prevalues, unlike dates.
                            if (val.UnformattedValue.ToString() == string.Empty)
                            {
                                prevalues.Add(s, 0);
                            }

                            else if (val.UnformattedValue.ToString().BoardTryParseNumber(out dt))
                                prevalues.Add(s, dt);
                        }

                        else
                        {
                            prevalues.Add(s, val.UnformattedValue);
                        }
                    }

                    // Only axis values holding an Element count. Each contributes an entity index
                    // mapped to an element index, and the same pair goes into the trigger
                    // selection. For example, entity 4 with element 31 gives axis {4: 31} and
                    // selection (4,31).
                    var axis = new BoardUtilities.GenericSerializableHashtable<int, int>();
                    var triggerValue = new DataEntryCell();
                    foreach (NewRowValue newRowValue in row.Axis)
                    {
                        var elem = newRowValue.UnformattedValue as Element;
                        if (elem != null)
                        {
                            axis.Add(newRowValue.EntityIdx, elem.Idx);
                            triggerValue.Selections.Add(new TypedPair<int, int>(newRowValue.EntityIdx, elem.Idx));
                        }
                    }
                    if (_control.DataViewProperties.OnOpenCoreProcedure != null)
                    {
                        triggerValues.Add(triggerValue);
                    }
                    // Uses newRowFilters, which carry the ATO tuner pages, rather than the cell
                    // filters used for updates.
                    BoardServerInterface.BoardServerInterface.InsertRows(database, newRowFilters, BoardContext.Current.GetScreen(_control.OwnerScreen).ScreenName, BoardContext.Current.CurrentCapsule.Path, axis, prevalues, cLayout.AutoAlignCubeVersions);
                }

                // When the screen is gone, the calls below get an empty screen name and no
                // simulation flag.
                Screen screen = BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) ? BoardContext.Current.GetScreen(_control.OwnerScreen) : null;
                // With any regular cells, UpdateCells both saves them and returns the new
                // response. Otherwise, when only rows, entity elements or BLOBs were saved, the
                // layout is re-run so completion still receives a fresh response.
                if (cells.Count > 0)
                {
                    // DontApplyFiltersToScreen sends no action source. The last flag sends the
                    // edit as a simulation when the owner screen is in data-entry simulation mode.
                    workEvents.Result = BoardServerInterface.BoardServerInterface.UpdateCells(_control.ID, cells, cLayout, filters,
                                                                                _control.DontApplyFiltersToScreen
                                                                                                        ? null
                                                                                                        : new ServerActions.ActionSource(ServerActions.ContextType.Screen, _control.OwnerScreen),
                                                                                screen != null ? screen.ScreenName : string.Empty,
                                                                                BoardContext.Current.CurrentCapsule != null ? BoardContext.Current.CurrentCapsule.Path : string.Empty,
                                                                                cLayout.AutoAlignCubeVersions, 
                                                                                screen != null && screen.DataEntrySimulation,
                                                                                _control.OwnerScreen);
                }
                else
                {
                    workEvents.Result = BoardServerInterface.BoardServerInterface.ExecuteLayoutToSpread(cLayout, _control.ID, database, filters, _control.DontApplyFiltersToScreen
                                                                                                        ? null
                                                                                                        : new ServerActions.ActionSource(ServerActions.ContextType.Screen, _control.OwnerScreen),
                                                                                screen != null ? screen.ScreenName : string.Empty,
                                                                                BoardContext.Current.CurrentCapsule != null ? BoardContext.Current.CurrentCapsule.Path : string.Empty, _control.OwnerScreen);
                }

                // Useless temp BLOBs remaining
                if (hasBlobs)
                    TempDirectoryUtilites.PurgeHTTPFiles(BoardCapsuleManager.BoardCapsuleManager.TMP_MEDIA_DIRECTORY);
            };

            // The result, the collected trigger selections and the cell filters flow into the
            // shared completion path with the default KeepSimulatedChanges reset.
            bgw.RunWorkerCompleted += (o, workEvents) => DataEnrtryCompleted(disableRefresh, workEvents.Result, triggerValues, filters);

            bgw.RunWorkerFailed += (o, workEvents) => DataEntryFailed(workEvents.Error);

            // block the screen.
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) && BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner != null)
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner.AllChildren.ForEach(x => x.IsEnabled = false);
            // The screen and cursor are locked first, and _commitingDataEntry is set just before
            // the worker starts. Until a completion or failure handler clears it, any further
            // Commit returns false.
            MouseManager.SetWait();
            _commitingDataEntry = true;
            bgw.RunWorkerAsync();

            return true;
        }

        /// <summary>
        /// Queued rows wait for the next Commit and are dropped by Reset. The host is registered
        /// with the owner screen as having pending data entry.
        /// </summary>
        public void AddNewRow(NewRowWrapper newRow)
        {
            _newRows.Add(newRow);
            if (_control != null && _control.OwnerScreenObj != null)
            {
                _control.OwnerScreenObj.AddPendingDataEntryControls(_control.ID);
            }
        }

        /// <summary>
        /// The shared success path for all three commit methods, and the counterpart of
        /// DataEntryFailed. Commit and PerformDataEntryBasedOn keep the default
        /// KeepSimulatedChanges; CommitDataEntryChanges passes FullReset.
        /// </summary>
        void DataEnrtryCompleted(bool disableRefresh, LayoutResponse result, IEnumerable<DataEntryCell> triggerValues, ClientFilters filters, ResetMode resetMode = ResetMode.KeepSimulatedChanges)
        {
            _commitingDataEntry = false;

            // unblock the screen
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) &&
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner != null)
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner.AllChildren.ForEach(x => x.IsEnabled = true);

            // Screen and cursor are released before the reset and refresh, mirroring the lock
            // taken before the worker started.
            MouseManager.SetToNull();

            // If we have to execute onOpen trigger when data entry is done, force updating the screen

            Reset(resetMode);
            // The reset above runs first, so the refresh works on a state without pending edits.
            // Under simulation with KeepSimulatedChanges, the edits just sent become simulated
            // cells. A null result is stored as it is.
            _control.Result = result;
            // When the OnOpen procedure is marked ExecuteBeforeLayouts, this refresh is skipped
            // entirely and only the trigger below runs.
            if (_control.DataViewProperties.OnOpenCoreProcedure == null || !_control.DataViewProperties.OnOpenCoreProcedure.ExecuteBeforeLayouts)
            {
                // It sometimes failed at _control.Result being null here... pretty weird.
                if (!disableRefresh)
                {
                    if (_control.Result != null)
                    {
                        _control.LayoutResult();
                    }
                    if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) && BoardContext.Current.GetScreen(_control.OwnerScreen).RefreshAllOnSave)
                    {
                        // RefreshAllOnSave also invalidates the screen's other layouts on the same
                        // database, not only this control's layout.
                        BoardContext.Current.InvalidateLayouts(_control.OwnerScreen, _control.ID, _control.Layout.CoreLayout.DatabaseName);
                    }
                }
            }

            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen))
            {
                BoardContext.Current.GetScreen(_control.OwnerScreen).IsChanged = true;
            }

            WorkspaceCommands.ShowNotification.Execute(new Notification("Data entry performed."), BoardContext.Current.MainWindow);

            if (_control.DataViewProperties.OnOpenCoreProcedure != null)
            {
                // Runs with the selections gathered during the work. CommitDataEntryChanges passes
                // an empty list, so the trigger then runs without selections.
                AutomaticProcedureGenerator.ExecuteDataEntryTrigger(BoardContext.Current.CurrentCapsule, _control.DataViewProperties.OnOpenCoreProcedure, _control.GetMyATOContainer(), _control.Layout.CoreLayout.DatabaseName, triggerValues, filters, _control.Layout.CoreLayout.EntitiesByPage);
            }

            // Balances the increment made by the commit method that started this work.
            BoardContext.Current.RunningDataEntries--;

            // Must stay last, because it may null the host that every line above reads.
            ManageDeferredDisposal();
        }

        /// <summary>
        /// Sends the simulated changes kept for this control to the server as a real commit. It
        /// refuses when there are regular edits waiting, which belong to Commit, or when nothing is
        /// simulated. Return values mean the same as for Commit.
        /// </summary>
        public bool CommitDataEntryChanges(bool disableRefresh, bool doBasedOn)
        {
            BoardContext.Current.RunningDataEntries++;
            if (_control.Layout == null ||
                _control.Result == null ||
                _commitingDataEntry ||
                !CheckDESecurity(_control.Layout.CoreLayout.DatabaseName) ||
                HasCellsToSave || // Don't perform SimulatedDataEntry when we actually have cells to save.
                SimulatedCells.Count == 0 ||
                !Validate())
            {
                BoardContext.Current.RunningDataEntries--;
                return false;
            }

            var tuple = GetDataEntryParams();
            CoreLayout cLayout = tuple.Item1;
            ClientFilters filters = tuple.Item2;
            
            // Can't perform based on deactivated Deependencies
            GenericSerializableHashtable<short, TypedPair<string, bool>> blocks = new GenericSerializableHashtable<short, TypedPair<string, bool>>();
            // With doBasedOn, each block whose DataEntryBasedOnCubeIdx resolves to a cube adds its
            // position mapped to the cube name and previous-year flag. For example, a block at
            // position 2 adds 2 → (name, flag); blocks without a cube are left out.
            if (doBasedOn)
            {
                DataDictionary dd = BoardContext.Current.GetDataDictionary(_control.Layout.CoreLayout.DatabaseName);
                foreach (Block block in _control.Layout.CoreLayout.Blocks.Values)
                {
                    var cube = dd.GetCubeFromIdx(block.DataEntryBasedOnCubeIdx);
                    if (cube != null)
                    {
                        blocks.Add((short)block.Position, new TypedPair<string, bool>(cube.Name, block.DataEntryBasedOnPreviousYear));
                    }
                        
                }

            }
            // Didn't check simulate whether this is a data enty or a data entry simulation.
            BoardBackgroundWorker<object, LayoutResponse> bgw = new BoardBackgroundWorker<object, LayoutResponse>();

            bgw.DoWork += (o, workEvents) =>
                {
                    _isBackgroundWorkerBusy = true;
                    var disp = BoardContext.Current.GetScreen(_control.OwnerScreen);
                    // The server works from the control ID, layout, filters and the based-on block
                    // map. No cell list is sent from here.
                    workEvents.Result = ServiceLocator.BoardServerService.CommitDataEntryChanges(_control.ID, cLayout, filters, disp.ScreenName, BoardContext.Current.CurrentCapsule.Path, cLayout.AutoAlignCubeVersions, blocks, disp.Guid);
                };

            // FullReset drops the simulated cells, because they have now been committed.
            bgw.RunWorkerCompleted += (o, workEvents) => DataEnrtryCompleted(disableRefresh, workEvents.Result, new List<DataEntryCell>(), filters, ResetMode.FullReset);

            bgw.RunWorkerFailed += (o, workEvents) => DataEntryFailed(workEvents.Error);

            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) &&
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner != null)
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner.AllChildren.ForEach(x => x.IsEnabled = false);

            MouseManager.SetWait();
            _commitingDataEntry = true;
            bgw.RunWorkerAsync();

            return true;
        }

        /// <summary>
        /// Single-cell convenience overload that goes through the same filtering and lock checks.
        /// </summary>
        public bool PerformDataEntryBasedOn(BoardDataViewValue value)
        {
            return PerformDataEntryBasedOn(new List<BoardDataViewValue> {value});
        }

        public bool PerformDataEntryBasedOn(List<BoardDataViewValue> values)
        {
            // Drops values that have no column attribute or whose block is not in the current
            // layout, so the lookups below cannot miss.
            values = values.Where(x => x.ColumnAttribute != null && _control.Layout.CoreLayout.GetBlockByID(x.ColumnAttribute.BlockID) != null).ToList();

            // In simulation mode, values already held as simulated cells are removed, and pending
            // simulated changes are committed with their based-on settings. When nothing else is
            // left, that counts as success.
            if (_control.OwnerScreenObj.DataEntrySimulation)
            {
                values = values.Where(x => !SimulatedCells.Any(sc => sc.IsInTheSamePlace(x))).ToList();
                CommitDataEntryChanges(false, true);
                if (values.Count == 0)
                    return true;

            }
            if (_commitingDataEntry || _control.Layout == null ||
                values.Count == 0)
            {
                return false;
            }

            // Set on the UI thread before the worker starts, so a second call or a Dispose made
            // meanwhile sees the busy state at once.
            _commitingDataEntry = true;
            _isBackgroundWorkerBusy = true;
            BoardContext.Current.RunningDataEntries++;
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) &&
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner != null)
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner.AllChildren.ForEach(x => x.IsEnabled = false);
            MouseManager.SetWait();

            var triggerValue = new List<DataEntryCell>();
            var tuple = GetDataEntryParams();
                CoreLayout cLayout = tuple.Item1;
                ClientFilters filters = tuple.Item2;

            ServiceLocator.BackgroundWorkerService.Execute<object, LayoutResponse>(
                    null,
                    (args) =>
                    {
                        LayoutResponse resp = null;
                        foreach (
                            BoardDataViewValue cell in values)
                        {
                            // Each value's block must name a based-on cube; values on blocks
                            // without one are skipped with no server call.
                            var block = _control.Layout.CoreLayout.Blocks[cell.ColumnAttribute.BlockID];
                            var dd = BoardContext.Current.GetDataDictionary(_control.Layout.CoreLayout.DatabaseName);
                            var cube = dd.GetCubeFromIdx(block.DataEntryBasedOnCubeIdx);

                            if (cube != null)
                            {
                                var cells = new List<SpreadCellChangedClass>();
                                var cell2 = new SpreadCellChangedClass
                                {
                                    Row = cell.RowPosition,
                                    Col = cell.ColumnPosition,
                                    OldValue = cell.OriginalValue,
                                    BasedOnCubeName = cube.Name,
                                    BasedOnPreviousYear = block.DataEntryBasedOnPreviousYear
                                };

                                // Number parsing matches Commit: empty text gives 0, and rejected
                                // text leaves NewValue unassigned.
                                if (string.IsNullOrEmpty(cell.UnformattedValue.ToString()))
                                {
                                    cell2.NewValue = 0;
                                }
                                else
                                {
                                    double res;
                                    if (cell.UnformattedValue.ToString().BoardTryParseNumber(out res))
                                        cell2.NewValue = res;
                                }
                                cells.Add(cell2);

                                if (_control.DataViewProperties.OnOpenCoreProcedure != null)
                                {
                                    List<LayoutEntityByPage> aux = LayoutUtilities.CreateListDrillDownFrom(
                                        _control.Layout.CoreLayout,
                                        _control.Result,
                                        cell.RowAttribute);
                                    aux.AddRange(LayoutUtilities.CreateListDrillDownFromColumn(_control.Layout.CoreLayout, _control.Result, cell.ColumnAttribute));


                                    var triggerValueCell = new DataEntryCell();
                                    triggerValueCell.Selections.AddRange(aux.Select(x => new TypedPair<int, int>(x.EntityIdx, x.CurrentElementIdx)));
                                    triggerValue.Add(triggerValueCell);
                                }

                                // One server call per cell. resp is overwritten each time, so only
                                // the last response reaches completion. When no cell had a cube,
                                // completion receives null, and the host's LayoutResult is skipped
                                // by its null check.
                                resp = BoardServerInterface.BoardServerInterface.UpdateCells(_control.ID,
                                                                                cells,
                                                                                cLayout,
                                                                                filters,
                                                                                _control.DontApplyFiltersToScreen
                                                                                                        ? null
                                                                                                        : new ServerActions.ActionSource(ServerActions.ContextType.Screen, _control.OwnerScreen),
                                                                                BoardContext.Current.GetScreen(_control.OwnerScreen).ScreenName,
                                                                                BoardContext.Current.CurrentCapsule.Path,
                                                                                cLayout.AutoAlignCubeVersions,
                                                                                false,
                                                                                _control.OwnerScreen);
                            }
                        }
                        return resp;
                    },
                    (res) => DataEnrtryCompleted(false, res, triggerValue, filters),
                    (ex) => DataEntryFailed(ex));
            return true;
        }

        /// <summary>
        /// True when the cell is locked, blocked by a locked total, or fails the same editability
        /// test Commit applies before sending a cell.
        /// </summary>
        public override bool CantDoDeOnCell(BoardDataViewValue editableCell)
        {
            return (editableCell.IsLocked || editableCell.PreventLockedTotal ||
                    !DataViewUtils.CellIsEditable(editableCell, _control.Layout.CoreLayout, DataViewAbstractControl.CanDoDataEntryOnBlock(_control.LastLayoutAnalysis, _control.Layout.CoreLayout, _control.Layout.CoreLayout.Blocks[editableCell.ColumnAttribute.BlockID], editableCell.ColumnAttribute.ColumnType), false, _control.LastLayoutAnalysis, _control.Table, _control.HasLockedTotals(editableCell.ColumnAttribute.BlockID)));
        }

        /// <summary>
        /// Clears every pending edit and rebuilds the algorithm and locked-total state. Only the
        /// simulated cells and the screen's pending registration depend on resetMode.
        /// </summary>
        public void Reset(ResetMode resetMode)
        {
            if (_control != null && GetLayoutResponse() != null &&
                _control.OwnerScreenObj != null)
            {

                // Edited cells are added to the simulated cells, which build up across commits.
                // The count check after AddRange passes only when both lists were empty, and only
                // then, with no changed cells or rows either, is the pending registration removed.
                if (resetMode == ResetMode.KeepSimulatedChanges && _control.OwnerScreenObj.DataEntrySimulation)
                {
                    _simulatedCells.AddRange(_editedCells.Select(x => new DataEntrySimulatedCell(x)));
                    if (_simulatedCells.Count == 0 &&
                        ChangedCells.Count == 0 &&
                        _newRows.Count == 0)
                        _control.OwnerScreenObj.RemovePendingDataEntryControls(_control.ID);


                }
                else
                {
                    // FullReset, or a screen not in simulation: the pending registration is
                    // removed only if something was pending, then every simulated cell is dropped.
                    if (_simulatedCells.Count > 0 ||
                        ChangedCells.Count > 0 ||
                        _newRows.Count > 0)
                        _control.OwnerScreenObj.RemovePendingDataEntryControls(_control.ID);
                    _simulatedCells.Clear();
                }

            }
            // These clears run even without a host or response. The algorithm helpers are then
            // rebuilt, as in the constructor.
            _newRows.Clear();
            _editedCells.Clear();
            _editedTotalCells.Clear();
            _reverseAlgorithms.Clear();
            _validationAlgorithms.Clear();
            _refreshableAlgorithms.Clear();

            ProcessAlgoritmHelpers();

            _activeLockedRowTotals.Clear();
            _activeLockedColTotals.Clear();
            _hasLockingRowTotals.Clear();
            _hasLockingColTotals.Clear();
            // Locking totals are recomputed and the host is notified only when a response exists,
            // because the lookup needs the current layout.
            if (_control != null && GetLayoutResponse() != null)
            {
                LookForLockingTotals(GetLayout().CoreLayout);
                _control.NotifyDataEntryStatus();
            }
        }

        /// <summary>
        /// The reset and messenger unregistration always happen. Dropping the host waits while a
        /// worker is busy, because its handlers still need _control.
        /// </summary>
        public void Dispose()
        {
            Reset(ResetMode.FullReset);
            if (_isBackgroundWorkerBusy)
            {
                _isDisposedCalled = true;
            }
            else
            {
                _control = null;
            }

            Messenger.Default.Unregister<PerformDataEntryBasedOnDXMessage>(this);
        }
        
        #endregion

        #region DataEntryEngineBase Methods

        /// <summary>
        /// The failure counterpart of DataEnrtryCompleted. It unlocks the UI, asks the host to undo
        /// the edits, reports the error, and balances the running-entries counter.
        /// </summary>
        protected void DataEntryFailed(Exception ex)
        {
            _commitingDataEntry = false;

            // unblock the screen
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) &&
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner != null)
                BoardContext.Current.GetScreen(_control.OwnerScreen).PageDesigner.AllChildren.ForEach(x => x.IsEnabled = true);


            //ouch! Something went wrong somewhere, undo!
            //This way the user won't consider the modified/unmodified cells as correct.
            MouseManager.SetToNull();
            _control.UndoDataEntry();

            // BoardException error. Avoid OverflowException
            while (ex.InnerException != null)
            {
                // Walks inward to the first BoardException and stops there. For example, a wrapper
                // around a BoardException with message "x" gives "Data entry not performed: x".
                // With no BoardException in the chain, the innermost exception is kept and the
                // generic message is shown.
                if (ex is BoardException)
                    break;

                ex = ex.InnerException;
            }

            string message = "Data entry not performed.";
            if (ex is BoardException)
            {
                message = "Data entry not performed: " + ex.Message;
            }
            WorkspaceCommands.ShowNotification.Execute(new Notification(message, BoardMessageBoxImageEnum.Exclamation), BoardContext.Current.MainWindow);
            BoardContext.Current.RunningDataEntries--;
            ManageDeferredDisposal();
        }

        /// <summary>
        /// Nulls the host only if Dispose ran while the worker was busy. It then clears both flags,
        /// so a later Dispose acts at once.
        /// </summary>
        protected void ManageDeferredDisposal()
        {
            if (_isDisposedCalled)
            {
                _control = null;
            }
            _isBackgroundWorkerBusy = false;
            _isDisposedCalled = false;
        }

        protected Tuple<CoreLayout, ClientFilters> GetDataEntryParams()
        {
            ClientFilters filters = _control.CurrentScreenFilters;
            CoreLayout cLayout = _control.GetLayoutToAddToLayoutProxy();
            MasterSelection master = null;
            // The master selection applies only when the screen exists and the host does not
            // ignore it; otherwise null is passed.
            if (BoardContext.Current.DoesTheScreenExist(_control.OwnerScreen) && !_control.IgnoreMaster)
            {
                master = BoardContext.Current.GetScreen(_control.OwnerScreen).CurrentMasterSelection;
            }

            return GetDataEntryParams(_control.ID, filters, cLayout, master, _control.GetMyATOContainer());
        }

        /// <summary>
        /// Besides the base bookkeeping, registers this control with the owner screen, as AddNewRow
        /// does.
        /// </summary>
        public override void AddPendingDataEntryControls()
        {
            base.AddPendingDataEntryControls();

            if (_control != null && _control.OwnerScreenObj != null)
            {
                _control.OwnerScreenObj.AddPendingDataEntryControls(_control.ID);
            }
        }

        /// <summary>
        /// A non-empty error string or a BoardClientException shows a dialog and returns false. Any
        /// other exception propagates, and the finally block resets the wait cursor in every case.
        /// </summary>
        public bool Validate()
        {
            MouseManager.SetWait();
            try
            {
                string errorMessage = ValidateSilent();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    BoardMessageBox.Show(errorMessage, Localize.Me("Validation Error"), MessageBoxButton.OK,
                                           MessageBoxImage.Exclamation);
                    return false;
                }
                return true;
            }
            catch (BoardClientException bcex)
            {
                BoardMessageBox.Show(bcex.Message, Localize.Me("Validation Error"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }

        #endregion

        #region Abstracts

        public override LayoutResponse UpdateCells(Guid controlId, string screenName, string capsulePath, Guid screenID, List<SpreadCellChangedClass> cellsToUpdate, Tuple<CoreLayout, ClientFilters> response)
        {
            // Unlike Commit, this path sends no action source and never marks the update as a
            // simulation.
            return BoardServerInterface.BoardServerInterface.UpdateCells(controlId, cellsToUpdate, response.Item1, response.Item2, null, screenName, capsulePath, GetLayout().CoreLayout.AutoAlignCubeVersions, false, screenID);
        }

        public override void NotifyException(Exception ex, string message)
        {
            // Only the supplied message is shown; the exception itself is not displayed.
            BoardMessageBox.Show(message, Localize.Me("Error"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Checks the license level first, then the database's access mode for the current profile.
        /// Each failure shows its own message and returns false, so callers need not report it
        /// again.
        /// </summary>
        public static bool CheckDESecurity(string dbName)
        {
            if (!LicenseUtils.IsAtLeast(LicenseType.DataEntry))
            {
                BoardMessageBox.Show("Your license doesn't allow this operation.");
                return false;
            }
            if (BoardContext.Current.GetDbSecuritySettings(dbName).DbAccessMode == DatabaseAccessMode.ReadOnly)
            {
                BoardMessageBox.Show("Your security profile doesn't allow this operation.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
