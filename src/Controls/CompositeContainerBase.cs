/*
 * Lays out up to three stacked parts in a star-sized ContentGrid: an optional rich-text area, a
 * master control and an optional slave control, with a draggable GridSplitter between neighbours.
 * Model holds the serializable state, above all ObjectsPerc, the star weights of the content rows
 * in display order; splitter rows are Auto-height and take no weight. Content item i sits at grid
 * row i*2 and splitters at odd rows, which UpdatePerc and AdaptPerc rely on when they read heights
 * back. Toggling text or slave first rescales ObjectsPerc from the current actual heights, inserts
 * or removes one weight, and then UpdateGrid rebuilds every row from scratch. The master control
 * also drives print, Excel export and selection editing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using GalaSoft.MvvmLight.Command;
using System.Windows.Documents;
using System.Windows.Input;
using BoardServerInterface;
using BoardLW = BoardWindows;
using BoardSharedStructures;
using BoardClientLibrary;
using BoardProcedures;
using BoardWindows;
using BoardLUpdateDesign = BoardQuery;
using BoardUILibrary;
using BoardUtilities.Globalization;
using System.Windows.Data;
using BoardUtilities;
using BoardBaseClasses;
using Telerik.Windows.Documents.FormatProviders.Rtf;

namespace BoardToolbox.Controls {
    using Model = CompositeContainerBaseModel;

    public partial class CompositeContainerBase: BoardBaseContainerControl {
        /// <summary>
        /// Setting MasterContent or SlaveContent runs OnContentChanged, which rebuilds the grid so
        /// the new element gets its row.
        /// </summary>
        public static readonly DependencyProperty MasterContentProperty = DependencyProperty.Register("MasterContent",
            typeof(FrameworkElement), typeof(CompositeContainerBase),
            new PropertyMetadata(null, OnContentChanged));

        public static readonly DependencyProperty SlaveContentProperty = DependencyProperty.Register("SlaveContent",
            typeof(FrameworkElement), typeof(CompositeContainerBase),
            new PropertyMetadata(null,
                OnContentChanged));
        /// <summary>
        /// Position of the text weight in ObjectsPerc; it is only ever 0, since the text area is
        /// always the top item.
        /// </summary>
        private int textIndex = 0;
        /// <summary>
        /// Position of the slave weight in ObjectsPerc; it is set when the slave is shown and is
        /// used by AdaptPerc to drop that weight when the slave is hidden.
        /// </summary>
        private int slaveIndex = 0;

        private Model mModel;
        /// <summary>
        /// CompositeContainerBase Data Model
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Model Model {
            get { return mModel; }
            set {
                mModel = value;
                // Notifications go out for the properties that read through Model, so bindings
                // pick up the values of a replaced model.
                NotifyPropertyChanged("ObjectsPerc");
                NotifyPropertyChanged("IsTextChecked");
                NotifyPropertyChanged("IsSlaveChecked");
                NotifyPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Relative percentages of every element
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<double> ObjectsPerc {
            // Reading refreshes the weights from the rows' actual heights first, so a binding or
            // serializer sees the sizes the user dragged to rather than the last stored ones.
            get {
                UpdatePerc(0);
                return Model.ObjectsPerc;
            }
            set {
                Model.ObjectsPerc = value;
                NotifyPropertyChanged("ObjectsPerc");
            }
        }

        private Grid mContentGrid;
        /// <summary>
        /// CompositeContainerBase Grid
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid ContentGrid {
            // Created on first access, so callers never see null; the same instance is kept until
            // the setter replaces it.
            get { return mContentGrid ?? (mContentGrid = new Grid()); }
            set {
                mContentGrid = value;
                NotifyPropertyChanged("ContentGrid");
            }
        }

        /// <summary>
        /// CompositeContainerBase Title
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Title {
            get { return Model.Title; }
            set {
                Model.Title = value;
                NotifyPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Boolean indication if first element is Master
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFirstMaster {
            // True puts the master above the slave and false puts it below, as UpdateGrid shows;
            // no change notification is raised here.
            get { return Model.IsFirstMaster; }
            set {
                Model.IsFirstMaster = value;
            }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var compositeContainerBase = d as CompositeContainerBase;
            if (compositeContainerBase != null)
            {
                // Weights are refreshed only once both parts exist; the grid is rebuilt in every
                // case.
                if (compositeContainerBase.MasterContent != null &&
                    compositeContainerBase.SlaveContent != null) {
                    compositeContainerBase.UpdatePerc(0);
                }
                compositeContainerBase.UpdateGrid();
            }
        }

        /// <summary>
        /// Master Item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement MasterContent {
            get { return (FrameworkElement)GetValue(MasterContentProperty); }
            set { SetValue(MasterContentProperty, value); }
        }
        /// <summary>
        /// Slave Item
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement SlaveContent {
            get { return (FrameworkElement)GetValue(SlaveContentProperty); }
            set { SetValue(SlaveContentProperty, value); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double SplitterHeight {
            // Fixed pixel height counted for each Auto splitter row in UpdatePerc and AdaptPerc.
            get { return 5; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RtfSerializeString {
            get
            {
                // Never returns null; a missing RTF string comes back as an empty string.
                if (Model.RtfString != null)
                    return Model.RtfString;
                else
                    return "";
            }
            set { Model.RtfString = value; }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsTextChecked {
            get { return Model.IsTextChecked; }
            set {
                Model.IsTextChecked = value;
                NotifyPropertyChanged("IsTextChecked");
            }
        }
        /// <summary>
        /// Boolean
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSlaveChecked {
            get { return Model.IsSlaveChecked; }
            set {
                Model.IsSlaveChecked = value;
                NotifyPropertyChanged("IsSlaveChecked");                
            }
        }
        /// <summary>
        /// Calculate the relative percentages
        /// </summary>
        /// <param name="toRemove">Used when a new item (e.g. text) is added</param>
        private void UpdatePerc(double toRemove) {
            // Splitter rows are the Auto-height ones, and their fixed height is subtracted so the
            // weights describe only the space that content rows share.
            var splitterCount = ContentGrid.RowDefinitions.Count(p => p.Height.IsAuto);
            var height = ContentGrid.ActualHeight - SplitterHeight*splitterCount;
            // With nothing measured yet (height 0), or with as many weights as row definitions
            // (for example the master alone: one weight, one row), the stored weights are kept and
            // the toRemove scaling below is skipped too.
            if (height==0 || Model.ObjectsPerc.Count >= ContentGrid.RowDefinitions.Count)
                return;
            for (int i = 0; i < Model.ObjectsPerc.Count; i++) {
                // Item i lives at grid row i*2; for example rows of 300 and 100 pixels in a
                // 405-pixel grid with one splitter give 300/400 = 0.75 and 0.25.
                Model.ObjectsPerc[i] = ContentGrid.RowDefinitions[i*2].ActualHeight/height;
            }
            for (int i = 0; i < Model.ObjectsPerc.Count; i++) {
                // Each weight is scaled by (1 - toRemove) to free a share for the item about to be
                // inserted: with toRemove 0.2, the weights 0.75 and 0.25 become 0.6 and 0.2, which
                // leaves 0.2; with 0 nothing changes.
                Model.ObjectsPerc[i] = Model.ObjectsPerc[i] - (double) Model.ObjectsPerc[i]*toRemove;
            }
        }
        /// <summary>
        /// Recalculate the relative percentages
        /// </summary>
        /// <param name="index">Item to be resized</param>
        private void AdaptPerc(int index) {
            // Unlike UpdatePerc, the full height is used here, because the removed item's splitter
            // is added back into its share below.
            var height = ContentGrid.ActualHeight;
            // The check here is > rather than >=, so a single weight in a single row still goes
            // through; index must be a valid position in ObjectsPerc or RemoveAt throws.
            if (height == 0 || Model.ObjectsPerc.Count > ContentGrid.RowDefinitions.Count)
                return;
            for (int i = 0; i < Model.ObjectsPerc.Count; i++) {
                // For the moment the weights hold the raw pixel heights of the content rows.
                Model.ObjectsPerc[i] = ContentGrid.RowDefinitions[i*2].ActualHeight;
            }
            double oHeight = Model.ObjectsPerc[index] + SplitterHeight;
            Model.ObjectsPerc.RemoveAt(index);
            // Each remaining row grows by oHeight/(height - oHeight) of itself and is then divided
            // by height; for example, in a 405-pixel grid with two 200-pixel rows, removing one
            // gives oHeight 205 and a factor of 205/200, and the survivor gets 200*(1+1.025)/405 =
            // 1.0.
            double incFactor = oHeight/(height - oHeight);
            for (int i = 0; i < Model.ObjectsPerc.Count; i++) {
                Model.ObjectsPerc[i] = (incFactor * Model.ObjectsPerc[i] + Model.ObjectsPerc[i]) / height;
            }
        }

        private void UpdateGrid() {
            // Splitter handlers are detached before the children are cleared, because every
            // rebuild creates fresh splitters.
            CleandContentGrid();
            ContentGrid.Children.Clear();
            ContentGrid.RowDefinitions.Clear();
            // rowIndex counts the content items placed so far and doubles as their ObjectsPerc
            // index; an item's grid row is rowIndex*2. Row definitions are appended in the same
            // order as these row numbers, so each index matches its definition.
            int rowIndex = 0;
            if (IsTextChecked) {
                // The text area takes the first weight and grid row 0, with its splitter at row 1;
                // its DataContext is this control, so its bindings resolve here.
                ContentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Model.ObjectsPerc[rowIndex], GridUnitType.Star) });
                var text = GetText();
                text.DataContext = this;
                Grid.SetRow(text, textIndex);
                ContentGrid.Children.Add(text);
                AddSplitter(textIndex + 1);
                rowIndex++;
            }
            if (IsFirstMaster) {
                AddMaster(rowIndex);
                rowIndex++;
            }
            // A slave is placed only when the flag is set and content exists.
            if (IsSlaveChecked && SlaveContent != null) {
                // With the master above, the splitter goes before the slave at row rowIndex*2-1;
                // with the master below, it goes after the slave at row rowIndex*2+1. For example,
                // text, master first and slave give text 0, splitter 1, master 2, splitter 3,
                // slave 4.
                if (IsFirstMaster)
                    AddSplitter(rowIndex*2 - 1);
                ContentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Model.ObjectsPerc[rowIndex], GridUnitType.Star) });
                Grid.SetRow(SlaveContent, rowIndex*2);
                ContentGrid.Children.Add(SlaveContent);
                if (!IsFirstMaster)
                    AddSplitter(rowIndex*2 + 1);
                rowIndex++;
            }
            if (!IsFirstMaster) {
                AddMaster(rowIndex);
            }
        }

        private void AddSplitter(int index) {
            // Auto height is what marks a row as a splitter row for UpdatePerc.
            ContentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            var gs = GetSplitter();
            Grid.SetRow(gs, index);
            ContentGrid.Children.Add(gs);
        }

        private void AddMaster(int index) {
            if (MasterContent != null) {
                // When no weights exist yet, the master gets weight 1, that is the full height; no
                // row at all is added while MasterContent is null.
                if(Model.ObjectsPerc.Count == 0)
                    Model.ObjectsPerc.Add(1);
                ContentGrid.RowDefinitions.Add(new RowDefinition {Height = new GridLength(Model.ObjectsPerc[index], GridUnitType.Star)});
                Grid.SetRow(MasterContent, index*2);
                ContentGrid.Children.Add(MasterContent);
            }
        }

        /// <summary>
        /// IsTextChecked is read as the state to switch to, while ContentGrid still shows the
        /// previous layout that the helpers measure.
        /// </summary>
        public void UpdateTextVisibility() {
            if (!IsTextChecked) {
                // Removing the text weight shifts the slave one position up; this adjustment is
                // made only when the slave is shown and the master comes first.
                if (IsSlaveChecked && IsFirstMaster) {
                    slaveIndex--;
                }
                // AdaptPerc drops the text weight and spreads its space over the others before the
                // rebuild.
                AdaptPerc(textIndex);
                UpdateGrid();
            }
            else {
                // The share reserved for the new text weight is 0.2 when the slave is also shown
                // and 0.25 otherwise; UpdatePerc scales the existing weights by the same share
                // before the insert at the top.
                double percToRemove = IsSlaveChecked ? .2 : .25;
                UpdatePerc(percToRemove); //To readapts percentages
                textIndex = 0;
                // With text now at position 0, the slave sits after the master (2) or directly
                // after the text (1).
                if (IsSlaveChecked)
                    slaveIndex = IsFirstMaster ? 2 : 1;
                Model.ObjectsPerc.Insert(textIndex, percToRemove);
                UpdateGrid();
            }
        }
        public void UpdateSlaveContent() {
            if (!IsSlaveChecked) {
                AdaptPerc(slaveIndex);
                UpdateGrid();
            }
            else {
                // The slave's share is 0.4 beside text and master, or 0.5 beside the master alone.
                double percToRemove = IsTextChecked ? .4 : .5;
                UpdatePerc(percToRemove); //To readapts percentages
                // The slave comes after the text weight if text is shown, and after the master
                // when the master comes first; for example, text on with master first gives 2.
                slaveIndex = IsTextChecked ? 1 : 0;
                if (IsFirstMaster)
                    slaveIndex++;
                Model.ObjectsPerc.Insert(slaveIndex, percToRemove);
                UpdateGrid();
            }
        }

        ~CompositeContainerBase() {
        }
        /// <summary>
        /// Master item generic control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardToolboxControlWithLayout Master {
            // The direct cast throws if MasterContent is another type, whereas MasterElement
            // yields null; Print, Export and Select go through this property.
            get { return (BoardToolboxControlWithLayout)MasterContent; }
        }
        /// <summary>
        /// Master item for XAML deserialization
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoardToolboxControlWithLayout MasterElement {
            // This is the content part exposed to XAML serialization; setting it assigns
            // MasterContent and so rebuilds the grid.
            get { return MasterContent as BoardToolboxControlWithLayout; }
            set { MasterContent = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand UpdateTextCommand { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand UpdateSlaveCommand { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand PrintCommand { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand ExportToExcelCommand { get; private set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RelayCommand SelectCommand { get; private set; }

        private FrameworkElement mToolBox;
        /// <summary>
        /// Right menu with options
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement ToolBox {
            get { return mToolBox; }
            set {
                mToolBox = value;
                NotifyPropertyChanged("ToolBox");
            }
        }

        public CompositeContainerBase() {
            InitializeComponent();
            Model = new Model {
                ObjectsPerc = new ObservableCollection<double>()
            };
        }

        protected override void OnInitialized(EventArgs e) {
            base.OnInitialized(e);
            // The control binds to itself, and ContentGrid becomes the first child of mainGrid.
            DataContext = this;
            mainGrid.Children.Insert(0, ContentGrid);
            // Size bindings are cleared and set to NaN so the control sizes automatically, while
            // ConfigurationProperties keep the default item size.
            BindingOperations.ClearBinding(this, Control.WidthProperty);
            BindingOperations.ClearBinding(this, Control.HeightProperty);
            Width = Double.NaN;
            Height = Double.NaN;
            ConfigurationProperties.Width = CartConstants.DEFAULT_ITEM_WIDTH;
            ConfigurationProperties.Height = CartConstants.DEFAULT_ITEM_HEIGHT;
            UpdateTextCommand = new RelayCommand(() => UpdateTextVisibility());
            UpdateSlaveCommand = new RelayCommand(() => UpdateSlaveContent());
            // Print and Export can run only while the current context does not deny export and
            // print; RelayCommand checks this as CanExecute.
            PrintCommand = new RelayCommand(Print, () => !BoardContext.Current.DenyExportAndPrint);
            ExportToExcelCommand = new RelayCommand(Export, () => !BoardContext.Current.DenyExportAndPrint);
            SelectCommand = new RelayCommand(Select);
        }

        protected override bool ShouldSerializeProperty(DependencyProperty dp) {
            // Content is not written out; the layout is rebuilt from MasterElement and Model.
            if (dp.Name == "Content")
                return false;
            return base.ShouldSerializeProperty(dp);
        }

        public override bool ShouldSerializeContent() {
            return false;
        }

        /// <summary>
        /// Only the master is reported as a child control; a null master gives a list with one null
        /// entry.
        /// </summary>
        public override IList GetControlList() {
            return new List<FrameworkElement>{MasterContent};
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement GetSplitter() {
            // Each splitter is a fresh clone of the "splitter" resource, since a WPF element can
            // have only one parent; releasing the mouse on it saves the dragged sizes.
            var gridSplitter = Cloner.XamlClone(mainGrid.Resources["splitter"] as GridSplitter);
            gridSplitter.PreviewMouseLeftButtonUp += GridSplitter_MouseLeftButtonUp;
            return gridSplitter;
        }

        void GridSplitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // After a drag, the weights are refreshed from the new actual heights, so the next
            // rebuild or serialization keeps them.
            UpdatePerc(0);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement GetText() {
            return mainGrid.Resources["textInput"] as Grid;
        }

        /// <summary>
        /// The drag handler is removed from every splitter in the grid; this runs before each
        /// rebuild and on Dispose.
        /// </summary>
        private void CleandContentGrid() {
            foreach (var child in ContentGrid.Children) {
                if (child is GridSplitter) {
                    ((GridSplitter)child).PreviewMouseLeftButtonUp -= GridSplitter_MouseLeftButtonUp;
                }
            }
        }

        private void Print() {
            var contentControl = new BoardLW.BoardPrintDialog(Master, Master.OwnerScreenObj);
            var dialog = new BoardModalWindow(contentControl, contentControl.OKButton, contentControl.CancelButton) {
                Title = Localize.Me("Print") + " - "
            };
            dialog.ShowDialog();
        }
        private void Export() {
            if (Master.Layout != null) {
                ClientFilters clientFilters = new ClientFilters();
                // Selections travel in ClientFilters keyed by database name, while the workbook
                // gets a clone of the layout with its selections cleared, so Master.Layout itself
                // is left unchanged.
                clientFilters.Selections.Add(Master.Layout.CoreLayout.DatabaseName, Master.Layout.CoreLayout.Selections);
                // A master that is an IDataViewOptionsControl passes no existing result (null);
                // any other master passes its current Result.
                var layoutResponse = Master is IDataViewOptionsControl ? null : Master.Result;
                var layout = Cloner.Clone(Master.Layout);
                layout.CoreLayout.Selections.Clear();
                ReportingUtilities.GenerateExcelWorkbook(
                    clientFilters, Master.OwnerScreenObj.ScreenName, new List<Layout>{layout}, 
                    new List<LayoutResponse>{layoutResponse}, new List<ControlConfigurationProperties>{ConfigurationProperties});
            }
            else {
                BoardMessageBox.Show("This control has no layout configured");
            }
        }
        private void Select() {
            if (Master.Layout == null) {
                BoardMessageBox.Show("This control has no layout configured");
                return;
            }
            // The configurator starts from the master's current selections for its database, and
            // SelectionWindowClosed applies the result.
            ClientFilters clientFilters = new ClientFilters();
            clientFilters.Selections.Add(Master.Layout.CoreLayout.DatabaseName, Master.Layout.CoreLayout.Selections);
            var gridConfigurator =
                new BoardSelectionConfigurator.SelectionConfigurationWindow(false, clientFilters,
                    Master.Layout.CoreLayout.DatabaseName)
                {
                    IsOfficeAddIn = false
                };
            var dialog = new BoardModalWindow(gridConfigurator, gridConfigurator.Button_Ok,
                  gridConfigurator.Button_Cancel) {
                      Title = Localize.Me("Select Configurator")
                  };
            dialog.WindowClosed += SelectionWindowClosed;
            dialog.ShowDialog(668, 700);
        }
        private void SelectionWindowClosed(object sender, DialogCloseEventArgs args) {
            // Only the OK button applies anything: the edited selections for the layout's database
            // replace the layout's own, and the master is then told through LayoutInvalidated with
            // Guid.Empty and the database name.
            if (args.ClickedClosingButton ==
                  ((BoardSelectionConfigurator.SelectionConfigurationWindow)args.DialogContent).Button_Ok) {
                ClientFilters clientFilters =
                    ((BoardSelectionConfigurator.SelectionConfigurationWindow)args.DialogContent).ClientFilters;
                Master.Layout.CoreLayout.Selections = clientFilters.Selections[Master.Layout.CoreLayout.DatabaseName];
                Master.LayoutInvalidated(Guid.Empty, Master.Layout.CoreLayout.DatabaseName);
            }
        }
        public override void Dispose() {
            // Master and slave are disposed only when they implement IDisposable; the text area
            // and splitters are not disposed here.
            base.Dispose();
            CleandContentGrid();
            if (MasterContent != null && (MasterContent is IDisposable)) {
                ((IDisposable)MasterContent).Dispose();
            }
            if (SlaveContent != null && (SlaveContent is IDisposable)) {
                ((IDisposable)SlaveContent).Dispose();
            }
        }
        public void AddBaseForSL(TransitCompositeContainerBase slContainer, List<TransitToolboxControl> targetList,
            ClientFilters clientFilters, ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid, Screen scr) {
            // After the inherited layout execution, ControlList starts empty and is filled by the
            // master when it implements ISilverlightControlProvider; the position is copied from
            // the designer's Left and Top values.
            ExecuteLayoutAndAddSilverlightControl(slContainer, targetList, layoutResults, ExecuteLayoutCallback);
            slContainer.ControlList = new List<TransitToolboxControl>();
            var slProvider = Master as ISilverlightControlProvider;
            if (slProvider != null) {
                slProvider.AddSilverlightControl(slContainer.ControlList, clientFilters,
                    serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, scr);
            }
            slContainer.xPosition = (double) GetValue(BlackBoardPageDesigner.LeftProperty);
            slContainer.yPosition = (double) GetValue(BlackBoardPageDesigner.TopProperty);
        }
    }
    /// <summary>
    /// Data Model that keeps the state of Control
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class CompositeContainerBaseModel {
        /// <summary>
        /// These are the star weights in display order; a new model starts empty until AddMaster
        /// adds the first.
        /// </summary>
        private ObservableCollection<double> mObjectsPerc = new ObservableCollection<double>();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsFirstMaster { get; set; }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<double> ObjectsPerc {
            get { return mObjectsPerc; }
            set { mObjectsPerc = value; }
        }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsTextChecked { get; set; }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsSlaveChecked { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public string RtfString { get; set; }
    }
}
