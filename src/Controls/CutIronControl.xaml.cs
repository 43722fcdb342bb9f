/*
 * Implements a text search tool, shown as "Text Analytics Selector", that turns a typed string
 * into a selection on the owning screen. The text, match precision, logical operator and edit
 * distance go to CutIronUtils.GetTextAndDistance, which yields text/distance pairs. Each pair runs
 * one server selection using the database, entity and cube held in
 * CutIronControlConfigurationProperties. The results are folded into one selection, merged into
 * the screen filters and applied, and Reset restores the original selection. The fuzzy-search
 * setting drives a chain of setters that switches between the distance input and a label.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardServerInterface;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardClientLibrary;
using BoardToolbox.Controls;
using BoardClientLibrary.Utilities;
using System.Windows.Data;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    public partial class CutIronControl : BoardToolboxControl, INotPrintable, INotMaximizable
    {
        /// <summary>
        /// Built on first read and then cached, so the ribbon and the window each reuse the same
        /// panel instances.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        private CutIronLogicalOperator m_LogicalOperator;
        private CutIronPrecision m_FuzzySearch;
        /// <summary>
        /// Edit distance passed to the search; it starts at 1.
        /// </summary>
        private int m_LevensteinDistance = 1;
        private bool m_LevensteinDistanceEnabled = true;
        private Visibility m_LevensteinDistanceVisibility;
        /// <summary>
        /// Starts Collapsed while the distance visibility field defaults to Visible, which matches
        /// the initial enabled state of true.
        /// </summary>
        private Visibility m_LevensteinLabelVisibility = Visibility.Collapsed;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls != null)
                    return _ribbonConfigurationControls;

                // This control's own panels come first, followed by those from the base class.
                _ribbonConfigurationControls = new BoardConfigurationControlCollection { new CutIronConfigurator(), new FontConfiguration() };

                _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls != null)
                    return _windowConfigurationControls;

                _windowConfigurationControls = new BoardConfigurationControlCollection { new CutIronConfigurator(), new FontConfiguration() };

                _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                return _windowConfigurationControls;
            }
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Text Analytics Selector"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CutIronControlConfigurationProperties CutIronConfigurationProperties { get { return (CutIronControlConfigurationProperties)ConfigurationProperties; } }

        public CutIronControl()
        {
            // CutIronConfigurationProperties casts this object, so ConfigurationProperties must
            // remain a CutIronControlConfigurationProperties or that getter throws
            // InvalidCastException.
            ConfigurationProperties = new CutIronControlConfigurationProperties();
            InitializeComponent();

        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CutIronLogicalOperator LogicalOperator
        {
            get { return m_LogicalOperator; }
            set
            {
                m_LogicalOperator = value;
                NotifyPropertyChanged("LogicalOperator");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CutIronPrecision FuzzySearch
        {
            get { return m_FuzzySearch; }
            set
            {
                m_FuzzySearch = value;
                // Only ApproximatedMatch uses a distance. This assignment starts a chain that also
                // sets the distance visibility and, from it, the label visibility.
                LevensteinDistanceEnabled = m_FuzzySearch == CutIronPrecision.ApproximatedMatch;
                NotifyPropertyChanged("FuzzySearch");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LevensteinDistance
        {
            get { return m_LevensteinDistance; }
            set
            {
                m_LevensteinDistance = value;
                NotifyPropertyChanged("LevensteinDistance");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool LevensteinDistanceEnabled
        {
            set
            {
                m_LevensteinDistanceEnabled = value;
                LevensteinDistanceVisibility = m_LevensteinDistanceEnabled ? Visibility.Visible : Visibility.Collapsed;
                NotifyPropertyChanged("LevensteinDistanceEnabled");
            }
            get
            {
                return m_LevensteinDistanceEnabled;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility LevensteinDistanceVisibility
        {
            set
            {
                m_LevensteinDistanceVisibility = value;
                // The label is the inverse of the distance input. A Visible input gives a
                // Collapsed label, and a Collapsed or Hidden input gives a Visible label.
                LevensteinLabelVisibility = m_LevensteinDistanceVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                NotifyPropertyChanged("LevensteinDistanceVisibility");
            }
            get
            {
                return m_LevensteinDistanceVisibility;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility LevensteinLabelVisibility
        {
            set
            {
                m_LevensteinLabelVisibility = value;
                NotifyPropertyChanged("LevensteinLabelVisibility");
            }
            get
            {
                return m_LevensteinLabelVisibility;
            }
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            // Item1 and Item2 of each returned tuple become the last two arguments of one server
            // call below.
            var searchStrings = CutIronUtils.GetTextAndDistance(txtSearchString.Text, FuzzySearch,
                                                                LogicalOperator, LevensteinDistance);

            var userSelectionLists = new List<UserSelectionList>();

            foreach (var tuple in searchStrings)
            {
                // Every call starts from OwnerScreenObj.OriginalSelection rather than the current
                // filters. The cube is passed by name, looked up from its index in the selected
                // database's dictionary.
                var userSelectionList = BoardServerInterface.BoardServerInterface.ExecuteCutIronSelection(OwnerScreenObj.OriginalSelection,
                                                                                                            CutIronConfigurationProperties.SelectedDatabase,
                                                                                                            CutIronConfigurationProperties.SelectedEntityIdx,
                                                                                                            BoardContext.Current.GetDataDictionary(CutIronConfigurationProperties.SelectedDatabase).GetCube(CutIronConfigurationProperties.SelectedCubeIdx).Name,
                                                                                                            tuple.Item1, tuple.Item2);
                userSelectionLists.Add(userSelectionList);
            }
            var dd = BoardContext.Current.GetDataDictionary(CutIronConfigurationProperties.SelectedDatabase);
            {
                // The first UserSelection found becomes the accumulator and later ones append
                // their ElementsList to it, so that first returned object is modified. For
                // example, selections with 3 and 2 elements yield one selection of 5 elements.
                UserSelection totalSelection = null;

                foreach (var userSelectionList in userSelectionLists)
                {
                    foreach (var userSelection in userSelectionList.Items)
                    {
                        if (totalSelection == null)
                            totalSelection = userSelection;
                        else
                            totalSelection.ElementsList.AddRange(userSelection.ElementsList);
                    }
                }

                // The combined selection is first merged into CurrentScreenFilters, and that
                // filter set is then passed to ApplySelection together with the data dictionary.
                ClientFilters.MergeFilters(CurrentScreenFilters, totalSelection, CutIronConfigurationProperties.SelectedDatabase);
                ToolboxControlActions.ApplySelection(CutIronConfigurationProperties.SelectedDatabase, totalSelection, true, dd, CurrentScreenFilters);

                // Asks the main window to refresh the current screen once the selection has been
                // applied.
                WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(BoardContext.Current.CurrentScreen.Guid), BoardContext.Current.MainWindow);
            }
        }
        
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Undoes a search by putting the owner screen's filters back to its original
            // selection, the same base every search starts from.
            OwnerScreenObj.Filters = OwnerScreenObj.OriginalSelection;
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(BoardContext.Current.CurrentScreen.Guid), BoardContext.Current.MainWindow);
        }

        private void txtSearchString_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Plain Enter runs the search, while Enter with Shift, Ctrl or Alt held falls through
            // to the text box. Setting Handled keeps the text box from also processing the key.
            // The null arguments work because btnGo_Click reads neither of them.
            if (e.Key == Key.Enter && Keyboard.Modifiers == 0)
            {
                btnGo_Click(null, null);
                e.Handled = true;
            }
        }
    }

     /// <summary>
     /// Returns a bool that is true when the string is non-empty, as the string-to-bool attribute
     /// declares. A null value gives false, and a non-string value fails the cast with
     /// InvalidCastException. ConvertBack is not supported.
     /// </summary>
     [ValueConversion(typeof(string), typeof(bool))]
    public class StringEmptyToVisibilityConverter : BaseConverter<StringEmptyToVisibilityConverter>, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var txt = (string)value;
            return !string.IsNullOrEmpty(txt);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
