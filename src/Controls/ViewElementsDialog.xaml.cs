/*
 * A dialog that lets the user pick elements of one entity from a database through the
 * AllElements_Panel. The constructor stores the database name, entity index, current user
 * selection, single-selection flag and empty-selection flag. This_Initialized copies them into the
 * panel. The OK handler checks the panel's selection and copies it into SelectedElements. A
 * double-click on an element re-raises the OK button's Click event, so the same check runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for ViewElementsDialog.xaml
    /// </summary>
	public partial class ViewElementsDialog : BoardBindableUserControl, IBoardBaseWindow
    {
        string m_databaseName;
        Int32 m_entityIdx;
        List<UserSelection> m_userSelection;
        Boolean m_isOffice;
        /// <summary>
        /// Filled only by ButtonOk_Click; until then SelectedElements reads as an empty list.
        /// </summary>
        List<Element> m_selectedElements;
        Boolean m_isSingleElement;
        bool m_allowEmptySelection;

        #region public properties
        public string DatabaseName
        {
            get
            {
                return this.m_databaseName;
            }
            set
            {
                this.m_databaseName = value;
                this.NotifyPropertyChanged("DatabaseName");
            }
        }

        public Int32 EntityIdx
        {
            get
            {
                return this.m_entityIdx;
            }
            set
            {
                this.m_entityIdx = value;
                this.NotifyPropertyChanged("EntityIdx");
            }
        }

        public List<UserSelection> UserSelection
        {
            get
            {
                return this.m_userSelection;
            }
            set
            {
                this.m_userSelection = value;
                this.NotifyPropertyChanged("UserSelection");
            }
        }

        public Boolean IsOfficeAddIn
        {
            get
            {
                return this.m_isOffice;
            }
            set
            {
                this.m_isOffice = value;
                this.NotifyPropertyChanged("IsOfficeAddIn");
            }

        }

        public Entity CurrentEntity
        {
            get
            {
                // Returns null when GetDataDictionary yields null for DatabaseName; otherwise the
                // lookup is left to GetEntity.
                if (CurrentDataDictionary == null)
                    return null;
                return CurrentDataDictionary.GetEntity(this.EntityIdx);
            }
        }

        public DataDictionary CurrentDataDictionary
        {
            get
            {
                return BoardContext.Current.GetDataDictionary(this.DatabaseName);
            }
        }

        public List<Element> SelectedElements
        {
            get
            {
                // The getter never returns null. ButtonOk_Click writes the field directly, so its
                // update raises no SelectedElements notification.
                if (m_selectedElements == null)
                {
                    m_selectedElements = new List<Element>();
                }
                return m_selectedElements;
            }
            set
            {
                m_selectedElements = value;
                this.NotifyPropertyChanged("SelectedElements");
            }
        }
        #endregion

        /// <summary>
        /// Delegates with allowEmptySelection set to true, so this form accepts an empty selection
        /// on OK.
        /// </summary>
        public ViewElementsDialog(Boolean isSingleElement, Int32 entityIdx, List<UserSelection> currentUserSelection, String dbName)
            :this(isSingleElement,entityIdx,currentUserSelection,dbName,true)
        {
		}

		public ViewElementsDialog(Boolean isSingleElement, Int32 entityIdx, List<UserSelection> currentUserSelection, String dbName, bool allowEmptySelection)
		{
			// These values are stored before InitializeComponent, so they are already in place
			// whenever This_Initialized reads them.
			this.DatabaseName = dbName;
			this.EntityIdx = entityIdx;
            this.UserSelection = currentUserSelection;
            m_isSingleElement = isSingleElement;
            m_allowEmptySelection = allowEmptySelection;

            // Required to initialize variables
            this.InitializeComponent();
		}

        private void This_Initialized(object sender, EventArgs e)
        {
            // Single lets the panel hold one element; Extended lets it hold several.
            if (m_isSingleElement)
            {
                this.AllElements_Panel.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            }
            else
            {
                this.AllElements_Panel.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            }
            // Copies the dialog's values into the panel and enables it; the panel works only from
            // these copies.
            this.AllElements_Panel.UserSelection = this.UserSelection;
            this.AllElements_Panel.DatabaseName = DatabaseName;
            this.AllElements_Panel.EntityIdx = this.EntityIdx;
            this.AllElements_Panel.IsEnabled = true;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // When an empty selection is not allowed, a null or zero-count selection shows a
            // message, marks the event handled and returns, leaving SelectedElements unchanged.
            if (!m_allowEmptySelection)
            {
                if (AllElements_Panel.SelectedElements == null || AllElements_Panel.SelectedElements.Count == 0)
                {
                    BoardMessageBox.Show("Please select an element.");
                    e.Handled = true;
                    return;
                }
            }
            // When an empty selection is allowed and the panel's list is null, the handler returns
            // and keeps any earlier SelectedElements.
            if (AllElements_Panel.SelectedElements == null)
            {
                return;
            }
            // A new list is built instead of keeping the panel's collection. For example, with two
            // elements selected in the panel, SelectedElements becomes a new list holding those
            // two.
            this.m_selectedElements = new List<Element>();
            foreach (Element el in AllElements_Panel.SelectedElements)
            {
                this.m_selectedElements.Add(el);
            }
        }

        private void AllElements_Panel_ElementDoubleClicked(Element element)
        {
            // The OK button's Click event is raised with this dialog as source, so a double-click
            // passes through the same check and copy as a press of OK.
            this.Button_Ok.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, this));
        }
    }
}
