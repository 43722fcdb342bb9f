using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A screen of a capsule: its identity and kind, its size and how it adapts to the window,
    /// its selections, the page designer that holds its controls while it is open, and the
    /// controls with data entered and not yet saved.
    /// </summary>
    [Serializable]
    public class Screen : IDisposable
    {
        [NonSerialized]
        private IBoardPageDesigner _pageDesigner;
        [NonSerialized]
        private HashSet<Guid> _pendingDataEntryControls = new HashSet<Guid>();

        /// <summary>
        /// Creates a normal screen with a new identifier and empty selections.
        /// </summary>
        public Screen()
        {
            Guid = Guid.NewGuid();
            ScreenType = ScreenType.Normal;
            Filters = new ClientFilters();
            OriginalSelection = new ClientFilters();
            PrintList = new List<Guid>();
        }

        /// <summary>
        /// Identifier of the screen in its capsule.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Name of the screen.
        /// </summary>
        public string ScreenName { get; set; }

        /// <summary>
        /// Kind of screen.
        /// </summary>
        public ScreenType ScreenType { get; set; }

        /// <summary>
        /// The database the screen's new controls use.
        /// </summary>
        public string DefaultDatabase { get; set; }

        /// <summary>
        /// The screen shares its selections with the other synchronized screens.
        /// </summary>
        public bool IsSynchronized { get; set; }

        /// <summary>
        /// The mask (template) the screen is drawn on; empty for none.
        /// </summary>
        public Guid ScreenTemplate { get; set; }

        /// <summary>
        /// The resolution the screen was designed at.
        /// </summary>
        public Size ScreenResolution { get; set; }

        /// <summary>
        /// Width of the screen's drawing layer.
        /// </summary>
        public int ScreenWidthLayer { get; set; }

        /// <summary>
        /// Height of the screen's drawing layer.
        /// </summary>
        public int ScreenHeightLayer { get; set; }

        /// <summary>
        /// How the screen adapts its controls to the size of the window.
        /// </summary>
        public AdjustRatioStrategy AspectRatioStrategy { get; set; }

        /// <summary>
        /// The horizontal and vertical ratios last applied to the controls; null when none was.
        /// </summary>
        public Size? ScreenRatioApplied { get; set; }

        /// <summary>
        /// The current selections of the screen.
        /// </summary>
        public ClientFilters Filters { get; set; }

        /// <summary>
        /// The selections the screen was opened with.
        /// </summary>
        public ClientFilters OriginalSelection { get; set; }

        /// <summary>
        /// The row chosen in the screen's master control; null for none.
        /// </summary>
        [XmlIgnore]
        public MasterSelection CurrentMasterSelection { get; set; }

        /// <summary>
        /// Data entered on the screen is simulated: it is kept on the client until committed.
        /// </summary>
        public bool DataEntrySimulation { get; set; }

        /// <summary>
        /// Every layout of the screen is refreshed after data is saved.
        /// </summary>
        public bool RefreshAllOnSave { get; set; }

        /// <summary>
        /// Data is saved or undone only by explicit save and undo actions.
        /// </summary>
        public bool SaveUndoMode { get; set; }

        /// <summary>
        /// Slide shows and timed refreshes do not start on their own.
        /// </summary>
        public bool DisableAutoPlay { get; set; }

        /// <summary>
        /// The next change of selection does not ask about unsaved data entry.
        /// </summary>
        [XmlIgnore]
        public bool SkipPendingDataEntryCheck { get; set; }

        /// <summary>
        /// The screen was changed since it was opened or saved.
        /// </summary>
        [XmlIgnore]
        public bool IsChanged { get; set; }

        /// <summary>
        /// The controls printed with the screen; null or empty prints them all.
        /// </summary>
        public List<Guid> PrintList { get; set; }

        /// <summary>
        /// The page designer holding the screen's controls while it is open.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBoardPageDesigner PageDesigner
        {
            get { return _pageDesigner; }
            set { _pageDesigner = value; }
        }

        /// <summary>
        /// Every control of the screen, containers included, while it is open.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<UIElement> ScreenObjects
        {
            get
            {
                var designer = PageDesigner;
                return designer == null || designer.AllChildren == null ? Enumerable.Empty<UIElement>() : designer.AllChildren;
            }
        }

        /// <summary>
        /// True while some control has data entered and not saved.
        /// </summary>
        [XmlIgnore]
        public bool HasPendingDataEntry
        {
            get { return PendingDataEntryControls.Count > 0; }
        }

        private HashSet<Guid> PendingDataEntryControls
        {
            get { return _pendingDataEntryControls ?? (_pendingDataEntryControls = new HashSet<Guid>()); }
        }

        /// <summary>
        /// The selections of the screen, with the given database present in them.
        /// </summary>
        public ClientFilters GetFilters(string databaseName)
        {
            if (Filters == null)
            {
                Filters = new ClientFilters();
            }
            if (databaseName != null && Filters.Selections[databaseName] == null)
            {
                Filters.Selections[databaseName] = new List<UserSelection>();
            }
            return Filters;
        }

        /// <summary>
        /// Records that the control has data entered and not saved.
        /// </summary>
        public void AddPendingDataEntryControls(Guid controlID)
        {
            PendingDataEntryControls.Add(controlID);
            IsChanged = true;
        }

        /// <summary>
        /// Records that the control's data was saved or undone.
        /// </summary>
        public void RemovePendingDataEntryControls(Guid controlID)
        {
            PendingDataEntryControls.Remove(controlID);
        }

        /// <summary>
        /// True when the control has data entered and not saved.
        /// </summary>
        public bool IsControlDoingDataEntry(Guid controlID)
        {
            return PendingDataEntryControls.Contains(controlID);
        }

        /// <summary>
        /// Saves the data entered in the controls of the given container (all the screen's
        /// controls for an empty identifier).
        /// </summary>
        public void SaveATO(Guid atoContainerID, bool disableRefresh)
        {
            foreach (var control in PendingControls(atoContainerID))
            {
                control.SaveDataEntry(disableRefresh);
            }
        }

        /// <summary>
        /// Undoes the data entered in the controls of the given container (all the screen's
        /// controls for an empty identifier).
        /// </summary>
        public void UndoATO(Guid atoContainerID)
        {
            foreach (var control in PendingControls(atoContainerID))
            {
                control.UndoDataEntry();
                var toolboxControl = control as IBoardToolboxControl;
                if (toolboxControl != null)
                {
                    RemovePendingDataEntryControls(toolboxControl.ID);
                }
            }
        }

        /// <summary>
        /// A copy of the screen, with a XAML copy of its page designer and the controls in it; the
        /// screen's data is copied by serialization, and its own designer is left as it is.
        /// </summary>
        public Screen XamlClone()
        {
            var clone = Cloner.Clone(this);
            clone.PageDesigner = Cloner.XamlClone(PageDesigner);
            return clone;
        }

        /// <summary>
        /// Lets go of the page designer, the master selection and the pending data entry.
        /// </summary>
        public void Dispose()
        {
            _pageDesigner = null;
            CurrentMasterSelection = null;
            PendingDataEntryControls.Clear();
        }

        private List<IDataEntryControl> PendingControls(Guid atoContainerID)
        {
            var objects = ScreenObjects.ToList();
            UIElement container = atoContainerID == Guid.Empty
                ? null
                : objects.OfType<IATOContainer>().Where(c => c.ID == atoContainerID).OfType<UIElement>().FirstOrDefault();
            return objects
                .Where(o => o is IDataEntryControl && o is IBoardToolboxControl && IsControlDoingDataEntry(((IBoardToolboxControl)o).ID))
                .Where(o => atoContainerID == Guid.Empty || (container != null && IsInside(o, container)))
                .Cast<IDataEntryControl>()
                .ToList();
        }

        private static bool IsInside(DependencyObject element, DependencyObject container)
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (ReferenceEquals(current, container))
                {
                    return true;
                }
                DependencyObject parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && (current is Visual || current is System.Windows.Media.Media3D.Visual3D))
                {
                    parent = VisualTreeHelper.GetParent(current);
                }
                current = parent;
            }
            return false;
        }
    }
}
