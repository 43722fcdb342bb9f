using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// The data-entry flow of a grid: it collects the cells the user edits (redirecting edits of
    /// reverse algorithms to the cells they write back to), keeps the totals in line with the
    /// edited details (and spreads edited totals over the details), handles the locks on cells
    /// and totals and validates the edits.
    /// Subclasses give it the grid's layout, result and table, decide which cells cannot be
    /// edited, send the changes and report errors.
    /// </summary>
    public abstract class DataEntryEngineBase
    {
        /// <summary>
        /// True while a save is running.
        /// </summary>
        protected bool _commitingDataEntry;

        /// <summary>
        /// True while a background save uses the host.
        /// </summary>
        protected bool _isBackgroundWorkerBusy;

        /// <summary>
        /// True when the engine was disposed during a background save.
        /// </summary>
        protected bool _isDisposedCalled;

        /// <summary>
        /// The cells edited and not saved.
        /// </summary>
        protected readonly List<BoardDataViewValue> _editedCells = new List<BoardDataViewValue>();

        /// <summary>
        /// The totals (and computed cells) changed as a consequence of the edits.
        /// </summary>
        protected readonly List<BoardDataViewValue> _editedTotalCells = new List<BoardDataViewValue>();

        /// <summary>
        /// The new rows waiting to be inserted.
        /// </summary>
        protected readonly List<NewRowWrapper> _newRows = new List<NewRowWrapper>();

        /// <summary>
        /// The cells changed in a simulation and kept on the client.
        /// </summary>
        protected readonly List<DataEntrySimulatedCell> _simulatedCells = new List<DataEntrySimulatedCell>();

        /// <summary>
        /// The algorithm blocks whose edits are written back to another block.
        /// </summary>
        protected readonly List<AlgorithmBlock> _reverseAlgorithms = new List<AlgorithmBlock>();

        /// <summary>
        /// The boolean algorithm blocks that validate their row: a false value there rejects the
        /// row's edits.
        /// </summary>
        protected readonly List<AlgorithmBlock> _validationAlgorithms = new List<AlgorithmBlock>();

        /// <summary>
        /// The algorithm blocks computed from the other blocks, whose cells change when their row
        /// is edited.
        /// </summary>
        protected readonly List<AlgorithmBlock> _refreshableAlgorithms = new List<AlgorithmBlock>();

        /// <summary>
        /// Number of row totals the user locked, by block.
        /// </summary>
        protected readonly Dictionary<Guid, int> _activeLockedRowTotals = new Dictionary<Guid, int>();

        /// <summary>
        /// Number of column totals the user locked, by block.
        /// </summary>
        protected readonly Dictionary<Guid, int> _activeLockedColTotals = new Dictionary<Guid, int>();

        /// <summary>
        /// The blocks with row totals locked by the layout.
        /// </summary>
        protected readonly HashSet<Guid> _hasLockingRowTotals = new HashSet<Guid>();

        /// <summary>
        /// The blocks with column totals locked by the layout.
        /// </summary>
        protected readonly HashSet<Guid> _hasLockingColTotals = new HashSet<Guid>();

        #region Overridables

        /// <summary>
        /// The layout of the grid.
        /// </summary>
        public abstract Layout GetLayout();

        /// <summary>
        /// The result the grid shows.
        /// </summary>
        public abstract LayoutResponse GetLayoutResponse();

        /// <summary>
        /// The table of cells the grid shows.
        /// </summary>
        public abstract IBoardDataTable GetTable();

        /// <summary>
        /// What the last analysis of the layout found out about each block.
        /// </summary>
        public abstract Dictionary<Guid, LayoutBlockParams> GetLastLayoutAnalysis();

        /// <summary>
        /// True when the cell cannot be edited.
        /// </summary>
        public abstract bool CantDoDeOnCell(BoardDataViewValue editableCell);

        /// <summary>
        /// Sends changed cells to the server and returns the layout result it sends back.
        /// </summary>
        public abstract LayoutResponse UpdateCells(Guid controlId, string screenName, string capsulePath, Guid screenID, List<SpreadCellChangedClass> cellsToUpdate, Tuple<CoreLayout, ClientFilters> response);

        /// <summary>
        /// Tells the user that something failed.
        /// </summary>
        public abstract void NotifyException(Exception ex, string message);

        /// <summary>
        /// Starts the engine on the grid's current result: the edit state is cleared, and the
        /// algorithm roles and the totals locked by the layout are read again.
        /// </summary>
        public virtual void Initiliaze()
        {
            _editedCells.Clear();
            _editedTotalCells.Clear();
            _newRows.Clear();
            _activeLockedRowTotals.Clear();
            _activeLockedColTotals.Clear();
            ProcessAlgoritmHelpers();
            var layout = GetLayout();
            if (layout != null && layout.CoreLayout != null)
            {
                LookForLockingTotals(layout.CoreLayout);
            }
        }

        /// <summary>
        /// Called when the first cell of a round of edits is added; subclasses register the grid
        /// as having data entered and not saved.
        /// </summary>
        public virtual void AddPendingDataEntryControls()
        {
        }

        #endregion

        #region State

        /// <summary>
        /// The cells edited and not saved.
        /// </summary>
        public List<BoardDataViewValue> ChangedCells
        {
            get { return _editedCells; }
        }

        /// <summary>
        /// The totals (and computed cells) changed by the edits.
        /// </summary>
        public List<BoardDataViewValue> TotalCells
        {
            get { return _editedTotalCells; }
        }

        /// <summary>
        /// The cells changed in a simulation.
        /// </summary>
        public List<DataEntrySimulatedCell> SimulatedCells
        {
            get { return _simulatedCells; }
        }

        /// <summary>
        /// True when there are edited cells or new rows to save.
        /// </summary>
        public bool HasCellsToSave
        {
            get { return _editedCells.Count > 0 || _newRows.Count > 0; }
        }

        /// <summary>
        /// True when the cell was edited and not saved, or changed in the simulation.
        /// </summary>
        public bool CellHasBeenEdited(BoardDataViewValue value)
        {
            return value != null && (_editedCells.Contains(value) || _simulatedCells.Any(s => s.IsInTheSamePlace(value)));
        }

        /// <summary>
        /// True when totals of the block are locked, by the user or by the layout.
        /// </summary>
        public bool HasLockedTotals(Guid blockId)
        {
            int count;
            return (_activeLockedRowTotals.TryGetValue(blockId, out count) && count > 0)
                || (_activeLockedColTotals.TryGetValue(blockId, out count) && count > 0)
                || _hasLockingRowTotals.Contains(blockId)
                || _hasLockingColTotals.Contains(blockId);
        }

        /// <summary>
        /// Changes the number of row totals of the block locked by the user.
        /// </summary>
        public void AddValueToRowTotals(Guid blockId, int delta)
        {
            AddTo(_activeLockedRowTotals, blockId, delta);
        }

        /// <summary>
        /// Changes the number of column totals of the block locked by the user.
        /// </summary>
        public void AddValueToColTotals(Guid blockId, int delta)
        {
            AddTo(_activeLockedColTotals, blockId, delta);
        }

        #endregion

        #region Editing

        /// <summary>
        /// Takes an edited cell. An edit of a reverse algorithm goes to the cell it writes back
        /// to. The cell is refused (false) when it cannot be edited or its value is not valid for
        /// its column; otherwise it is recorded (once), the totals change accordingly, and the
        /// first cell of a round of edits registers the grid as pending when
        /// <paramref name="registerPending"/> is set. With <paramref name="keepTotals"/> the
        /// totals are left for a later <see cref="UpdateTotals"/>.
        /// </summary>
        public bool AddCell(BoardDataViewValue value, bool keepTotals, bool registerPending = false)
        {
            if (value == null || value.ColumnAttribute == null || value.RowAttribute == null)
            {
                return false;
            }
            var target = ReverseTarget(value) ?? value;
            if (CantDoDeOnCell(target))
            {
                return false;
            }
            string error = CheckValueType(target);
            target.ValidationErrorMessage = error;
            if (!string.IsNullOrEmpty(error))
            {
                return false;
            }
            bool wasEmpty = !HasCellsToSave;
            if (!_editedCells.Contains(target))
            {
                _editedCells.Add(target);
            }
            MarkRefreshableCells(target);
            if (!keepTotals)
            {
                SpreadEditedTotals();
            }
            if (wasEmpty && registerPending)
            {
                AddPendingDataEntryControls();
            }
            return true;
        }

        /// <summary>
        /// Brings the totals in line with the edits: an edited total is spread over the unlocked
        /// details it sums (in proportion to their values, evenly when they are all zero), then
        /// every unlocked total over edited details is summed again.
        /// </summary>
        public void UpdateTotals()
        {
            SpreadEditedTotals();
            var table = GetTable();
            if (table == null)
            {
                return;
            }
            var editedDetails = _editedCells.Where(c => !IsTotal(c.RowAttribute) && !IsTotal(c.ColumnAttribute)).ToList();
            foreach (var detail in editedDetails)
            {
                int row, column;
                if (!FindCell(table, detail, out row, out column))
                {
                    continue;
                }
                for (int r = 0; r < table.RowsCount; r++)
                {
                    RecomputeTotal(table, table.GetCell(r, column));
                }
                for (int c = 0; c < table.ColumnsCount; c++)
                {
                    RecomputeTotal(table, table.GetCell(row, c));
                }
            }
        }

        /// <summary>
        /// Checks the edited cells of the row and the column of a cell, and marks each with the
        /// reason it is refused (or clears the mark).
        /// </summary>
        public void ValidateRowAndColumn(BoardDataViewValue value)
        {
            if (value == null)
            {
                return;
            }
            foreach (var cell in _editedCells.Where(c => c.RowPosition == value.RowPosition || c.ColumnPosition == value.ColumnPosition).ToList())
            {
                cell.ValidationErrorMessage = ValidateCell(cell);
            }
        }

        /// <summary>
        /// Why the cell's value is refused; empty when it is accepted. A value is refused when the
        /// cell cannot be edited, when it is not a number (or a date) in a numeric (or date)
        /// column, or when a validation block of its row is false.
        /// </summary>
        public string ValidateCell(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null)
            {
                return string.Empty;
            }
            if (CantDoDeOnCell(value))
            {
                return Localize.Me("This cell cannot be edited");
            }
            string typeError = CheckValueType(value);
            if (!string.IsNullOrEmpty(typeError))
            {
                return typeError;
            }
            var table = GetTable();
            if (table != null)
            {
                foreach (var check in _validationAlgorithms)
                {
                    var checkCell = table.FindCellBasedOnBlockID(value, check.ID);
                    if (checkCell != null && IsFalse(checkCell.OriginalValue))
                    {
                        return string.Format(CultureInfo.CurrentCulture, Localize.Me("The row fails the check {0}"), check.Label);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks every edited cell; the reason the first refused one is refused, or empty when
        /// all are accepted.
        /// </summary>
        public string ValidateSilent()
        {
            foreach (var cell in _editedCells)
            {
                string error = ValidateCell(cell);
                cell.ValidationErrorMessage = error;
                if (!string.IsNullOrEmpty(error))
                {
                    return error;
                }
            }
            return string.Empty;
        }

        #endregion

        #region Locks

        /// <summary>
        /// True when the total can be locked (or unlocked). Locking is refused for a cell that is
        /// not a total or is already locked; a granted lock is counted on the block's row or
        /// column totals. Only a total locked by the user can be unlocked.
        /// </summary>
        public bool CanLockUnlockTotal(BoardDataViewValue value, bool lockIt)
        {
            if (value == null || value.ColumnAttribute == null || value.RowAttribute == null)
            {
                return false;
            }
            bool rowTotal = IsTotal(value.RowAttribute);
            bool colTotal = IsTotal(value.ColumnAttribute);
            if (!rowTotal && !colTotal)
            {
                return false;
            }
            if (!lockIt)
            {
                return value.IsLockedByUser && !value.IsLockedByLayout;
            }
            if (value.IsLocked)
            {
                return false;
            }
            if (rowTotal)
            {
                AddValueToRowTotals(value.ColumnAttribute.BlockID, 1);
            }
            else
            {
                AddValueToColTotals(value.ColumnAttribute.BlockID, 1);
            }
            return true;
        }

        /// <summary>
        /// Locks a cell (the cell a reverse algorithm writes to, for such a cell): a detail is
        /// simply locked, a total only when it can be.
        /// </summary>
        public void LockValue(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null || value.RowAttribute == null)
            {
                return;
            }
            var target = ReverseTarget(value) ?? value;
            if (!IsTotal(target.RowAttribute) && !IsTotal(target.ColumnAttribute))
            {
                target.IsLockedByUser = true;
            }
            else if (target.ColumnAttribute.LTVGtype != LTVGenum.Label && target.RowAttribute.LTVGtype != LTVGenum.Label && CanLockUnlockTotal(target, true))
            {
                target.IsLockedByUser = true;
                target.ValidationErrorMessage = Localize.Me("This total is locked");
                value.ValidationErrorMessage = target.ValidationErrorMessage;
            }
        }

        /// <summary>
        /// Unlocks a cell locked by <see cref="LockValue"/>; an unlocked total stops counting as
        /// locked.
        /// </summary>
        public void UnLockValue(BoardDataViewValue value)
        {
            if (value == null || value.ColumnAttribute == null || value.RowAttribute == null)
            {
                return;
            }
            var target = ReverseTarget(value) ?? value;
            if (!IsTotal(target.RowAttribute) && !IsTotal(target.ColumnAttribute))
            {
                target.IsLockedByUser = false;
            }
            else if (CanLockUnlockTotal(target, false))
            {
                target.IsLockedByUser = false;
                target.ValidationErrorMessage = null;
                value.ValidationErrorMessage = null;
                if (IsTotal(target.RowAttribute))
                {
                    AddValueToRowTotals(target.ColumnAttribute.BlockID, -1);
                }
                else
                {
                    AddValueToColTotals(target.ColumnAttribute.BlockID, -1);
                }
            }
        }

        #endregion

        #region Flow helpers

        /// <summary>
        /// Reads the roles of the layout's algorithm blocks: those writing back to another block,
        /// the hidden boolean ones that validate their row, and the computed ones.
        /// </summary>
        protected void ProcessAlgoritmHelpers()
        {
            _reverseAlgorithms.Clear();
            _validationAlgorithms.Clear();
            _refreshableAlgorithms.Clear();
            var layout = GetLayout();
            if (layout == null || layout.CoreLayout == null)
            {
                return;
            }
            foreach (var algorithm in layout.CoreLayout.Blocks.Values.OfType<AlgorithmBlock>().OrderBy(b => b.Position))
            {
                if (!string.IsNullOrEmpty(algorithm.ReverseAlgorithm))
                {
                    _reverseAlgorithms.Add(algorithm);
                }
                else if (algorithm.AlgoType == AlgoTypeEnum.Boolean && algorithm.Hidden)
                {
                    _validationAlgorithms.Add(algorithm);
                }
                else
                {
                    _refreshableAlgorithms.Add(algorithm);
                }
            }
        }

        /// <summary>
        /// Records the blocks whose totals the layout locks, on rows and on columns.
        /// </summary>
        protected void LookForLockingTotals(CoreLayout layout)
        {
            _hasLockingRowTotals.Clear();
            _hasLockingColTotals.Clear();
            var table = GetTable();
            if (table == null || layout == null)
            {
                return;
            }
            for (int r = 0; r < table.RowsCount; r++)
            {
                for (int c = 0; c < table.ColumnsCount; c++)
                {
                    var cell = table.GetCell(r, c);
                    if (cell == null || cell.ColumnAttribute == null || cell.RowAttribute == null || !(cell.IsTotalLockedByLayout || cell.IsLockedByLayout))
                    {
                        continue;
                    }
                    if (IsTotal(cell.RowAttribute))
                    {
                        _hasLockingRowTotals.Add(cell.ColumnAttribute.BlockID);
                    }
                    else if (IsTotal(cell.ColumnAttribute))
                    {
                        _hasLockingColTotals.Add(cell.ColumnAttribute.BlockID);
                    }
                }
            }
        }

        /// <summary>
        /// The layout and selections the edits are saved with: the layout restricted to the
        /// screen's master selection and to the tuners of the grid's container.
        /// </summary>
        protected Tuple<CoreLayout, ClientFilters> GetDataEntryParams(Guid controlId, ClientFilters filters, CoreLayout coreLayout, MasterSelection master, IATOContainer container)
        {
            if (coreLayout == null)
            {
                return new Tuple<CoreLayout, ClientFilters>(null, filters);
            }
            var layout = CoreLayout.ModifyLayoutForMasterSelection(controlId, master, coreLayout, coreLayout.DatabaseName, filters, false);
            layout = CoreLayout.ModifyLayoutForATOTuners(layout, container);
            return new Tuple<CoreLayout, ClientFilters>(layout, filters);
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// Sets the old and new values of a changed date cell: dates when the cell's values read
        /// as dates; an empty new value clears the date.
        /// </summary>
        public static void SetOldAndNewOnDateCell(BoardDataViewValue cell, SpreadCellChangedClass change)
        {
            if (cell == null || change == null)
            {
                return;
            }
            change.OldValue = AsDate(cell.OriginalValue) ?? cell.OriginalValue;
            object newValue = cell.UnformattedValue;
            if (newValue == null || string.IsNullOrWhiteSpace(newValue.ToString()))
            {
                change.NewValue = string.Empty;
                return;
            }
            change.NewValue = AsDate(newValue) ?? newValue;
        }

        /// <summary>
        /// The factor that turns the old value into the new one (300 over 200 gives 1.5);
        /// <paramref name="valueWhenOldIsZero"/> when the old value is 0.
        /// </summary>
        public static decimal CalculatePercentageChange(double oldValue, double newValue, double valueWhenOldIsZero)
        {
            double factor = oldValue == 0 ? valueWhenOldIsZero : newValue / oldValue;
            if (double.IsNaN(factor) || double.IsInfinity(factor))
            {
                factor = valueWhenOldIsZero;
            }
            return (decimal)factor;
        }

        #endregion

        #region Private helpers

        private BoardDataViewValue ReverseTarget(BoardDataViewValue value)
        {
            var layout = GetLayout();
            var table = GetTable();
            if (layout == null || layout.CoreLayout == null || table == null)
            {
                return null;
            }
            var algorithm = _reverseAlgorithms.FirstOrDefault(a => a.ID == value.ColumnAttribute.BlockID);
            if (algorithm == null)
            {
                return null;
            }
            int equal = algorithm.ReverseAlgorithm.IndexOf('=');
            if (equal <= 0)
            {
                return null;
            }
            var targetBlock = layout.CoreLayout.GetBlockByLetter(algorithm.ReverseAlgorithm.Substring(0, equal));
            if (targetBlock == null)
            {
                return null;
            }
            var target = table.FindCellBasedOnBlockID(value, targetBlock.ID);
            if (target == null || target.ColumnAttribute == null)
            {
                return null;
            }
            if (!ReferenceEquals(target.UnformattedValue, value.UnformattedValue))
            {
                target.SetUnformattedValue(targetBlock, value.UnformattedValue);
            }
            return target;
        }

        private void MarkRefreshableCells(BoardDataViewValue edited)
        {
            var table = GetTable();
            if (table == null)
            {
                return;
            }
            foreach (var algorithm in _refreshableAlgorithms)
            {
                var computed = table.FindCellBasedOnBlockID(edited, algorithm.ID);
                if (computed != null && !_editedTotalCells.Contains(computed))
                {
                    _editedTotalCells.Add(computed);
                }
            }
        }

        private void SpreadEditedTotals()
        {
            var table = GetTable();
            if (table == null)
            {
                return;
            }
            foreach (var total in _editedCells.Where(c => IsTotal(c.RowAttribute) || IsTotal(c.ColumnAttribute)).ToList())
            {
                int row, column;
                double target;
                if (!FindCell(table, total, out row, out column) || !TryNumber(total.UnformattedValue, out target))
                {
                    continue;
                }
                var details = DetailsOf(table, total, row, column);
                if (details.Count == 0)
                {
                    continue;
                }
                var locked = details.Where(d => d.IsLocked).ToList();
                var free = details.Where(d => !d.IsLocked && !CantDoDeOnCell(d)).ToList();
                if (free.Count == 0)
                {
                    continue;
                }
                double lockedSum = locked.Sum(d => Number(d));
                double freeSum = free.Sum(d => Number(d));
                double toSpread = target - lockedSum;
                var block = BlockOf(total);
                foreach (var detail in free)
                {
                    double share = freeSum != 0 ? Number(detail) / freeSum * toSpread : toSpread / free.Count;
                    detail.SetUnformattedValue(block, share);
                    if (!_editedCells.Contains(detail))
                    {
                        _editedCells.Add(detail);
                    }
                }
                _editedCells.Remove(total);
                if (!_editedTotalCells.Contains(total))
                {
                    _editedTotalCells.Add(total);
                }
            }
        }

        private void RecomputeTotal(IBoardDataTable table, BoardDataViewValue total)
        {
            if (total == null || total.ColumnAttribute == null || total.RowAttribute == null || total.IsLocked)
            {
                return;
            }
            if (!IsTotal(total.RowAttribute) && !IsTotal(total.ColumnAttribute))
            {
                return;
            }
            int row, column;
            if (!FindCell(table, total, out row, out column))
            {
                return;
            }
            var details = DetailsOf(table, total, row, column);
            if (details.Count == 0 || !details.Any(d => _editedCells.Contains(d) || _editedTotalCells.Contains(d)))
            {
                return;
            }
            double sum = details.Sum(d => Number(d));
            double current;
            if (TryNumber(total.UnformattedValue, out current) && current == sum)
            {
                return;
            }
            total.SetUnformattedValue(BlockOf(total), sum);
            if (!_editedTotalCells.Contains(total))
            {
                _editedTotalCells.Add(total);
            }
        }

        /// <summary>
        /// The details a total sums: for a row total, the detail cells of its block in its row;
        /// for a column total, the detail cells of its column in its group (the detail rows next
        /// to it, up to the previous total of the same kind, or all of them for a grand total).
        /// </summary>
        private static List<BoardDataViewValue> DetailsOf(IBoardDataTable table, BoardDataViewValue total, int row, int column)
        {
            var details = new List<BoardDataViewValue>();
            Guid blockId = total.ColumnAttribute.BlockID;
            if (IsTotal(total.ColumnAttribute) && !IsTotal(total.RowAttribute))
            {
                for (int c = 0; c < table.ColumnsCount; c++)
                {
                    var cell = table.GetCell(row, c);
                    if (cell != null && cell.ColumnAttribute != null && cell.ColumnAttribute.BlockID == blockId && IsDetail(cell.ColumnAttribute) && cell.RowAttribute != null)
                    {
                        details.Add(cell);
                    }
                }
                return details;
            }
            bool grand = total.RowAttribute.LTVGtype.IsGrandTotal();
            foreach (int step in new[] { -1, 1 })
            {
                var group = new List<BoardDataViewValue>();
                for (int r = row + step; r >= 0 && r < table.RowsCount; r += step)
                {
                    var cell = table.GetCell(r, column);
                    if (cell == null || cell.RowAttribute == null)
                    {
                        continue;
                    }
                    if (IsTotal(cell.RowAttribute))
                    {
                        if (!grand && cell.RowAttribute.EntityIdx == total.RowAttribute.EntityIdx)
                        {
                            break;
                        }
                        continue;
                    }
                    if (IsDetail(cell.RowAttribute) && cell.ColumnAttribute != null && cell.ColumnAttribute.BlockID == blockId)
                    {
                        group.Add(cell);
                    }
                }
                if (group.Count > 0)
                {
                    return group;
                }
            }
            return details;
        }

        private Block BlockOf(BoardDataViewValue cell)
        {
            var layout = GetLayout();
            return layout == null || layout.CoreLayout == null || cell.ColumnAttribute == null ? null : layout.CoreLayout.GetBlockByID(cell.ColumnAttribute.BlockID);
        }

        private static bool FindCell(IBoardDataTable table, BoardDataViewValue value, out int row, out int column)
        {
            for (row = 0; row < table.RowsCount; row++)
            {
                for (column = 0; column < table.ColumnsCount; column++)
                {
                    if (ReferenceEquals(table.GetCell(row, column), value))
                    {
                        return true;
                    }
                }
            }
            row = -1;
            column = -1;
            return false;
        }

        private static string CheckValueType(BoardDataViewValue value)
        {
            object content = value.UnformattedValue;
            if (content == null || value.ColumnAttribute == null)
            {
                return string.Empty;
            }
            string text = content.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }
            if (IsNumericColumn(value.ColumnAttribute.ColumnType) && !(content is double || content is decimal || content is int || content is long || content is float))
            {
                double number;
                if (!text.BoardTryParseNumber(out number))
                {
                    return Localize.Me("The value is not a number");
                }
            }
            if (value.ColumnAttribute.ColumnType == ColumnTypeEnum.Date && AsDate(content) == null)
            {
                return Localize.Me("The value is not a date");
            }
            return string.Empty;
        }

        private static bool IsNumericColumn(ColumnTypeEnum type)
        {
            return type == ColumnTypeEnum.Number || type == ColumnTypeEnum.Double || type == ColumnTypeEnum.Actual
                || type == ColumnTypeEnum.CubeData || type == ColumnTypeEnum.PartialNumber;
        }

        private static bool IsTotal(ISpreadAttributeWithType attribute)
        {
            return attribute != null && attribute.LTVGtype.IsTotal();
        }

        private static bool IsDetail(ISpreadAttributeWithType attribute)
        {
            return attribute.LTVGtype.IsValue();
        }

        private static double Number(BoardDataViewValue cell)
        {
            double number;
            return TryNumber(cell.UnformattedValue, out number) ? number : 0;
        }

        private static bool TryNumber(object value, out double number)
        {
            number = 0;
            if (value == null)
            {
                return false;
            }
            if (value is double || value is decimal || value is int || value is long || value is float || value is short)
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            string text = value.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            return text.BoardTryParseNumber(out number);
        }

        private static bool IsFalse(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool)
            {
                return !(bool)value;
            }
            string text = value.ToString().Trim();
            double number;
            return string.Equals(text, "false", StringComparison.OrdinalIgnoreCase) || (text.BoardTryParseNumber(out number) && number == 0);
        }

        private static DateTime? AsDate(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            if (value == null)
            {
                return null;
            }
            DateTime date;
            if (DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        private static void AddTo(Dictionary<Guid, int> counters, Guid blockId, int delta)
        {
            int count;
            counters.TryGetValue(blockId, out count);
            count = Math.Max(0, count + delta);
            if (count == 0)
            {
                counters.Remove(blockId);
            }
            else
            {
                counters[blockId] = count;
            }
        }

        #endregion
    }
}
