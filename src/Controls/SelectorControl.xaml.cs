/*
 * Hosts a selector that shows the members of one entity from one database and lets the user change
 * the owner screen's selection for that entity. The selected database and entity index, held in
 * the configuration properties, decide which members window is built. MemberListControl builds
 * that window lazily through GetSelectMembersWindow and caches it in m_win, keyed on the database
 * and entity pair kept in m_db and m_entIdx. Refresh stores the latest client and server filters,
 * raises change notices for the count bindings and pushes both filters into the cached window. A
 * press and release inside the control opens either a modal members dialog or, when no entity is
 * set, a selection configuration dialog, and chosen members flow through ManageNewSelection.
 * AddSilverlightControl copies the state, counts and element flags into a TransitSelector for
 * layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;

using WinForms = System.Windows.Forms;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using Microsoft.Win32;


using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardServerInterface;

using BoardClientLibrary;
using BoardBaseClasses;

using WPFMitsuControls;

using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;


using BoardSelectionConfigurator;

using GalaSoft.MvvmLight.Messaging;


using Silverlight = BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for SelectorControl.xaml
	/// </summary>
	public partial class SelectorControl : BoardToolboxControl, IRefreshableControl, INotPrintable, INotMaximizable, ISelectingControl, ISelectorControl, ISilverlightControlProvider
	{
		public SelectorControl()
		{
			// The typed configuration object is assigned before InitializeComponent, so
			// SelectorConfigurationProperties already returns a non-null instance when the XAML is
			// loaded.
			ConfigurationProperties = new SelectorControlConfigurationProperties();
			InitializeComponent();
		}

		public override void Accept(IBoardToolboxVisitor visitor)
		{
			visitor.Visit(this);
		}

		/// <summary>
		/// The messenger registration made here is removed in Dispose; without that the messenger
		/// would keep calling a handler that refers to this control.
		/// </summary>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			Messenger.Default.Register<ViewModelUtils.DataEntryMessage>(this, m =>
			{
				// Messages for other screens are ignored. For this screen the control is disabled
				// while any data entry is active, and enabled again only when the counter drops
				// back to 0; for example a counter of 2 disables it and a later 0 enables it.
				if (m.OwnerScreen == OwnerScreen)
					this.IsEnabled = m.ActiveDataEntryCounter == 0;
			});
		}

		/// <summary>
		/// Asks the workspace to refresh the owner screen for the selected database, passing an
		/// empty Guid as the second argument and this control as the command target.
		/// </summary>
		private void InvalidateLayouts()
		{
            BoardSharedStructures.ScreenEventArgs e1 = new BoardSharedStructures.ScreenEventArgs(OwnerScreen, System.Guid.Empty, SelectorConfigurationProperties.SelectedDatabase);
			BoardClientLibrary.WorkspaceCommands.RefreshScreen.Execute(e1, this);
		}

		public override void Dispose()
		{
			// Unregistering first stops data entry messages from reaching the control while the
			// rest of it is being torn down.
			Messenger.Default.Unregister<ViewModelUtils.DataEntryMessage>(this);

			// Only the cached embedded members window is disposed here; the popup dialog windows
			// are not kept in any field.
			if (m_win != null)
			{
				m_win.Dispose();
			}

			base.Dispose();
		}

		protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.ConfigurationPropertiesPropertyChanged(sender, e);

			// PopupSearchVisibility is set only once when a window is built, so an Orientation
			// change in complete-list mode has to be pushed into the existing window here. Reading
			// MemberListControl may itself build a new window if the database or entity changed,
			// and it returns null when no entity is selected.
			if (e.PropertyName == "Orientation" && SelectorConfigurationProperties.ShowCompleteList == true)
			{
				var smw = (SelectMembersWindow)this.MemberListControl;
				if (smw != null)
				{
					SetPopupSearchVisibility(smw);
				}
			}
		}

		#region ConfigurationProperties

		/// <summary>
		/// Returns null instead of throwing when ConfigurationProperties holds some other type,
		/// because of the "as" cast. The setter also raises IsEntityResetButtonEnabled, since that
		/// flag is derived from the selected entity.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectorControlConfigurationProperties SelectorConfigurationProperties
		{
			get
			{
				return ConfigurationProperties as SelectorControlConfigurationProperties;
			}
			set
			{
				ConfigurationProperties = value;
				this.NotifyPropertyChanged("SelectorConfigurationProperties");
				this.NotifyPropertyChanged("IsEntityResetButtonEnabled");

			}

		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection RibbonConfigurationControls
		{
			get
			{
				// The collection is built on the first read and then reused: the selector and font
				// configurators come first and the base entries are appended after them, so later
				// changes to the base list are not picked up.
				if (_ribbonConfigurationControls == null)
				{
					_ribbonConfigurationControls = new BoardConfigurationControlCollection();

					_ribbonConfigurationControls.Add(new SelectorConfigurator());
					_ribbonConfigurationControls.Add(new FontConfiguration());

					_ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
				}
				return _ribbonConfigurationControls;
			}
		}

		private BoardConfigurationControlCollection _ribbonConfigurationControls;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection WindowConfigurationControls
		{
			get
			{
				// Same lazy build as the ribbon collection: the two selector-specific
				// configurators come first, followed by the base window entries.
				if (_windowConfigurationControls == null)
				{
					_windowConfigurationControls = new BoardConfigurationControlCollection();

					_windowConfigurationControls.Add(new SelectorConfigurator());
					_windowConfigurationControls.Add(new FontConfiguration());

					_windowConfigurationControls.AddRange(base.WindowConfigurationControls);
				}
				return _windowConfigurationControls;
			}
		}

		private BoardConfigurationControlCollection _windowConfigurationControls;

		public void ResetDataBase()
		{
			// Clearing the database makes CurrentDataDictionary return null and makes ToString
			// report the control as empty.
			SelectorConfigurationProperties.SelectedDatabase = null;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override ControlConfigurationProperties ConfigurationProperties
		{
			get
			{
				return base.ConfigurationProperties;
			}
			set
			{
				// The reset button state depends on the configuration object, so replacing it
				// raises IsEntityResetButtonEnabled as well.
				base.ConfigurationProperties = value;
				this.NotifyPropertyChanged("ConfigurationProperties");
				this.NotifyPropertyChanged("IsEntityResetButtonEnabled");
			}
		}

		public string SelectedDatabase
		{
			get
			{
				// Uses a direct cast, so it throws InvalidCastException when the configuration
				// object is not a SelectorControlConfigurationProperties, unlike the "as" cast in
				// SelectorConfigurationProperties.
				return ((SelectorControlConfigurationProperties)ConfigurationProperties).SelectedDatabase;
			}

			set
			{
				((SelectorControlConfigurationProperties)ConfigurationProperties).SelectedDatabase = value;
			}
		}

		public int SelectedEntityIdx
		{
			get
			{
				return ((SelectorControlConfigurationProperties)ConfigurationProperties).SelectedEntityIdx;
			}

			set
			{
				((SelectorControlConfigurationProperties)ConfigurationProperties).SelectedEntityIdx = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataDictionary CurrentDataDictionary
		{
			get
			{
				// A null or empty database name returns null without asking the context for a
				// dictionary.
				if (String.IsNullOrEmpty(SelectorConfigurationProperties.SelectedDatabase))
					return null;
				else
					return BoardContext.Current.GetDataDictionary(SelectorConfigurationProperties.SelectedDatabase);
			}
		}
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsMouseInside
		{
			get
			{
				return _isMouseInside;
			}
			set
			{
				// Set by the mouse enter and leave handlers; it raises a change notice on every
				// set, even when the value does not change.
				_isMouseInside = value;
				this.NotifyPropertyChanged("IsMouseInside");
			}
		}
		private bool _isMouseInside;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ActiveElementsCountString
		{
			get
			{
				// Without an owner screen the label is empty. When there is no active count for
				// the database or the entity it shows "{All}". Otherwise it shows active over
				// total, taken from the entity's ItemNumber: 12 active members out of 40 gives
				// "{12/40}".
				if (this.OwnerScreen != System.Guid.Empty)
				{
					if (CurrentScreenFilters.ActiveCountSelection.ContainsKey(SelectorConfigurationProperties.SelectedDatabase))
					{
						if (CurrentScreenFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase].ContainsKey(SelectorConfigurationProperties.SelectedEntityIdx))
                        {
							return "{" + CurrentScreenFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase][SelectorConfigurationProperties.SelectedEntityIdx].ToString() + "/" +
								BoardContext.Current.GetDataDictionary(SelectorConfigurationProperties.SelectedDatabase).GetEntity(SelectorConfigurationProperties.SelectedEntityIdx).CoreEntity.ItemNumber.ToString() + "}";
                        }
                        else
						{
							return "{All}";
						}
					}
					else
					{
						return "{All}";
					}
				}
				else
				{
					return "";
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double ActiveElementsCountPercent
		{
			get
			{
				// Uses the same lookups as ActiveElementsCountString and falls back to 100 in each
				// missing case. The divisor is cast to double so the quotient keeps its fraction:
				// 12 active out of 40 gives 12 / 40.0 * 100 = 30.
				if (this.OwnerScreen != System.Guid.Empty)
				{
					if (CurrentScreenFilters.ActiveCountSelection.ContainsKey(SelectorConfigurationProperties.SelectedDatabase))
					{
						if (CurrentScreenFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase].ContainsKey(SelectorConfigurationProperties.SelectedEntityIdx))
                        {
                            return CurrentScreenFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase][SelectorConfigurationProperties.SelectedEntityIdx] / (double)BoardContext.Current.GetDataDictionary(SelectorConfigurationProperties.SelectedDatabase).GetEntity(SelectorConfigurationProperties.SelectedEntityIdx).CoreEntity.ItemNumber * 100d;
                        }
                        else
						{
                            return 100;
						}
					}
					else
					{
                        return 100;
					}
				}
				else
				{
                    return 100;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override List<FormattingObject> FormattingObject
		{
			get
			{
				// Each read clears the stored list and refills it with the same two entries,
				// "List" and "Summary". A list given to the setter therefore has its contents
				// replaced on the next read.
				if (this._formattingObject == null)
				{
					this._formattingObject = new List<FormattingObject>();
				}

				this._formattingObject.Clear();

				this._formattingObject.Add(new FormattingObject("List", Localize.Me("Elements List")));
				this._formattingObject.Add(new FormattingObject("Summary"));

				return this._formattingObject;
			}
			set
			{
				this._formattingObject = value;
			}
		}
        private List<FormattingObject> _formattingObject;

        #endregion ConfigurationProperties

        public UIElement MemberListControl
        {
            get
            {
                // Width and Height are reset to NaN, which WPF treats as Auto, so the window sizes
                // to the place that hosts it. The result is null when no entity is selected and no
                // window has been built yet.
                var smw = GetSelectMembersWindow();
                if (smw != null)
                {
                    smw.Height = double.NaN;
                    smw.Width = double.NaN;
                }
                return smw;
            }
        }

        public bool IsEntityResetButtonEnabled
        {
            get
            {
                // The reset button is enabled only while an entity is selected; Refresh and the
                // configuration setters raise this property so the binding re-reads it.
                return SelectorConfigurationProperties.SelectedEntity != null;
            }
        }

        #region Refreshable

        /// <summary>
        /// These two properties are filled only by Refresh and stay null until its first call.
        /// </summary>
        private ServerFilters ServerFilters { get; set; }

        private ClientFilters ClientFilters { get; set; }

		public void Refresh(ClientFilters clientFilters, ServerFilters serverFilters)
		{
			ServerFilters = serverFilters;
			ClientFilters = clientFilters;

            // The count label, percent and reset flag are computed on read, so raising these
            // notices is what makes their bindings pick up the new filters.
            this.NotifyPropertyChanged("ActiveElementsCountString");
            this.NotifyPropertyChanged("ActiveElementsCountPercent");
            this.NotifyPropertyChanged("IsEntityResetButtonEnabled");
            // If no embedded window has been built, nothing more is done here; a window built
            // later reads the stored filters itself in CreateSelectMembersWindow.
            if (m_win != null)
			{
				UserSelection clientSelection = null;
				// A key for the database whose value is null makes the client selection come from
				// CurrentScreenFilters instead; otherwise it comes from the new client filters,
				// and it stays null when no client filters were given. CreateSelectMembersWindow
				// picks its client selection with the same rule.
				if (ClientFilters != null && ClientFilters.Selections.ContainsKey(SelectorConfigurationProperties.SelectedDatabase)
					&& ClientFilters.Selections[SelectorConfigurationProperties.SelectedDatabase] == null)
				{
					clientSelection = CurrentScreenFilters.GetClientSelection(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);
				}
				else if (ClientFilters != null)
				{
                    clientSelection = ClientFilters.GetClientSelection(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);
				}

                var serverSelection = ServerFilters.GetSelectionFilter(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);

                m_win.RefreshWithNewSelection(clientSelection, serverSelection);
			}
		}
        #endregion Refreshable

        /// <summary>
        /// Holds the search text captured when the popup opens, so that Escape can restore it.
        /// </summary>
        private string originalSearchFilter = string.Empty;
        /// <summary>
        /// Cached embedded members window; m_db and m_entIdx record the database and entity it was
        /// built for. Setting m_entIdx to -1 makes the next MemberListControl read build a fresh
        /// window.
        /// </summary>
        private SelectMembersWindow m_win = null;
        /// <summary>
        /// True between a left button press inside the control and the moment the mouse leaves; a
        /// button release opens a dialog only while it is set.
        /// </summary>
        private bool m_mouseDown = false;
        private string m_db = null;
        private int m_entIdx = -1;
        private GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> m_CurrentUserSelections = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
		{
			get
			{
				// Created empty on first read, so callers never see null unless null is assigned
				// through the setter.
				if (m_CurrentUserSelections == null)
				{
					m_CurrentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>();
				}
				return m_CurrentUserSelections;
			}
			set
			{
				m_CurrentUserSelections = value;
			}
		}

        private void EntityReset_Click(object sender, System.Windows.RoutedEventArgs e)
		{
            // Resets the selection for just the selected entity of the selected database on the
            // owner screen. The same handler is attached to the reset button of every members
            // window this control creates.
            this.ResetSelection(SelectorConfigurationProperties.SelectedDatabase,
                new List<int> { SelectorConfigurationProperties.SelectedEntityIdx },
                this.OwnerScreenObj);
        }

        private void MembersList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While no window exists, each visibility change clears the cache key and raises
            // MemberListControl, so the binding reads it again and a window is built as soon as an
            // entity has been selected.
            if (this.m_win == null)
            {
                this.m_entIdx = -1;
                this.NotifyPropertyChanged("MemberListControl");
            }
        }

        public void RefreshDisplayMode()
        {
            // DisplayMode is passed to the window only when it is created, so in complete-list
            // mode the cache key is cleared to make the next read build a window with the current
            // mode.
            if (SelectorConfigurationProperties.ShowCompleteList == true)
            {
                this.m_entIdx = -1;
                this.NotifyPropertyChanged("MemberListControl");
            }
        }

        private void PopupButton_PopupOpened(object sender, RoutedEventArgs e)
        {
            // Captures the search text when the popup opens, so it can be restored if the user
            // presses Escape.
            this.originalSearchFilter = SearchBoxPanel2.SearchText;
        }

        private void PopupButton_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter closes the popup and keeps the typed search text; Escape puts back the text
            // captured when the popup opened.
            if (e.Key == Key.Enter)
            {
                ((PopupButton)sender).IsPopupOpen = false;
            }
            else if (e.Key == Key.Escape)
            {
                this.SearchBoxPanel2.SearchText = this.originalSearchFilter;
            }
        }

        protected override void SetMainBackground(Brush background)
        {
            this.MainBorder.Background = background;
        }

        #region ISelectorControl

        public string GetDatabase()
        {
            return SelectorConfigurationProperties.SelectedDatabase;
        }

        public int GetEntityIdx()
        {
            return SelectorConfigurationProperties.SelectedEntityIdx;
        }

		#endregion ISelectorControl

		public override String ToString()
		{
			String str = " - " + base.ToString();

			// Gives "Empty - " followed by the base text when either the database or the entity is
			// missing, and otherwise "database - entity - " followed by the base text.
			if (SelectorConfigurationProperties.SelectedDatabase == null || SelectorConfigurationProperties.SelectedEntity == null)
				return Localize.Me("Empty") + str;
			else
				return SelectorConfigurationProperties.SelectedDatabase + " - " + SelectorConfigurationProperties.SelectedEntity.ToString() + str;
		}

		public override string GetObjectFriendlyName
		{
			get
			{
				return Localize.Me("Selector");
			}
		}

        private void ctrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.m_mouseDown = true;
        }

        private void ctrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release does nothing in complete-list mode or in design mode, the same two cases
            // in which ctrl_MouseEnter does not show the hand cursor.
            if (SelectorConfigurationProperties.ShowCompleteList == true)
            {
                return;
            }
            if (BoardContext.Current.IsDesignMode == true)
            {
                return;
            }

            if (this.m_mouseDown == true)
            {
                MouseManager.SetWait();
                SelectMembersWindow ocw;
                // With an entity selected, a separate popup-style members window is built for the
                // dialog. It is not stored in m_win, so the embedded list stays as it is; its own
                // embedded buttons are hidden and the dialog shows OK, Cancel and Reset instead.
                if (SelectorConfigurationProperties.SelectedEntity != null)
                {
                    ocw = CreateSelectMembersWindow(true);

                    ocw.SelectorEmbeddedButtonsVisibility = Visibility.Collapsed;

                    ocw.CancelButtonVisibility = Visibility.Visible;
                    ocw.SelectButtonVisibility = Visibility.Visible;
                    ocw.SelectorResetButtonVisibility = Visibility.Visible;

                    ocw.SelectButtonLabel = Localize.Me("OK");

                    var mw = new BoardModalWindow(ocw, ocw.ClosingButtons);
                    mw.ShowDialog(500, 750, false);
                }
                else
                {
                    // With no entity selected, the screen filters get an empty selection list for
                    // the database if none exists yet, so the configuration window always finds an
                    // entry for that database.
                    var cf = CurrentScreenFilters;
                    if (!cf.Selections.ContainsKey(SelectorConfigurationProperties.SelectedDatabase))
                    {
                        cf.Selections.Add(SelectorConfigurationProperties.SelectedDatabase, new List<UserSelection>());
                    }

                    var sc = new BoardSelectionConfigurator.SelectionConfigurationWindow(
                        true,
                        cf,
                        SelectorConfigurationProperties.SelectedDatabase,
                        new BoardServerInterface.ServerActions.ActionSource(BoardServerInterface.ServerActions.ContextType.BoardSelectorControlWindow,
                            this.OwnerScreen));

                    var mw = new BoardModalWindow(sc, sc.Button_Ok, sc.Button_Cancel)
                    {
                        Title = Localize.Me("Selection"),
                    };

                    // The cursor set to wait above is cleared before this modal dialog opens.
                    MouseManager.SetToNull();
                    mw.ShowDialog(668, 700, true);
                }
            }
        }

        private SelectMembersWindow GetSelectMembersWindow()
        {
            // A window is rebuilt only when the database or the entity index differs from the pair
            // the cache was built for. If no entity is selected, no new window is built and the
            // previous cached window, or null, is returned.
            if (this.m_db != SelectorConfigurationProperties.SelectedDatabase || this.m_entIdx != SelectorConfigurationProperties.SelectedEntityIdx)
            {
                if (SelectorConfigurationProperties.SelectedEntity != null)
                {
                    var ocw = CreateSelectMembersWindow(false);

                    this.m_db = SelectorConfigurationProperties.SelectedDatabase;
                    this.m_entIdx = SelectorConfigurationProperties.SelectedEntityIdx;
                    this.m_win = ocw;
                }
            }

            return this.m_win;
        }

        private SelectMembersWindow CreateSelectMembersWindow(bool usedInsidePopupWindow)
        {
            // Returns null when no entity is selected. The client selection follows the same
            // null-entry rule as Refresh, and the server selection comes from the stored server
            // filters.
            if (SelectorConfigurationProperties.SelectedEntity != null)
            {
                UserSelection clientSelection = null;
                if (ClientFilters != null && ClientFilters.Selections.ContainsKey(SelectorConfigurationProperties.SelectedDatabase)
                    && ClientFilters.Selections[SelectorConfigurationProperties.SelectedDatabase] == null)
                {
                    clientSelection = CurrentScreenFilters.GetClientSelection(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);
                }
                else if (ClientFilters != null)
                {
                    clientSelection = ClientFilters.GetClientSelection(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);
                }

                var serverSelection = ServerFilters.GetSelectionFilter(SelectorConfigurationProperties.SelectedDatabase, SelectorConfigurationProperties.SelectedEntityIdx);

                // The screen's selections for the database are copied into a new list, so the
                // window receives its own list object that holds the same UserSelection objects.
                List<UserSelection> activeSelection = new List<UserSelection>();
                // A missing key for SelectedDatabase in Selections or a null list only means no
                // active selections are passed on.
                if (OwnerScreenObj != null && CurrentScreenFilters != null && CurrentScreenFilters.Selections != null && CurrentScreenFilters.Selections.ContainsKey(SelectorConfigurationProperties.SelectedDatabase) && CurrentScreenFilters.Selections[SelectorConfigurationProperties.SelectedDatabase] != null)
                {
                    foreach (UserSelection userSel in CurrentScreenFilters.Selections[SelectorConfigurationProperties.SelectedDatabase])
                    {
                        activeSelection.Add(userSel);
                    }
                }

                var ocw = new SelectMembersWindow(SelectorConfigurationProperties.SelectedEntityIdx,
                        clientSelection,
                        serverSelection,
                        SelectorConfigurationProperties.SelectedDatabase,
                        false,
                        false,
                        false,
                        null,
                        false,
                        true,
                        activeSelection,
                        true,
                        usedInsidePopupWindow,
                        true,
                        SelectorConfigurationProperties.ShowOnlyActiveElements)
                {
                    IsOfficeAddIn = false,
                    DisplayMode = SelectorConfigurationProperties.DisplayMode
                };

                // The embedded window is bound to the configuration object, so later changes to
                // orientation, the active-only flag, the list foreground and the background reach
                // it without rebuilding. The popup window only gets these values once, when it is
                // created.
                if (usedInsidePopupWindow == false)
                {
                    SetPopupSearchVisibility(ocw);

                    ocw.CloseOnSingleClick = true;
                    ocw.ExtendedUIElementsVisibility = Visibility.Collapsed;

                    Binding orientationBinding = new Binding("Orientation")
                    {
                        Source = this.ConfigurationProperties
                    };
                    ocw.SetBinding(SelectMembersWindow.OrientationProperty, orientationBinding);

                    // BoolInverseConverter flips the value: ShowOnlyActiveElements true gives
                    // ShowInactiveElements false.
                    Binding showInactiveElementsBinding = new Binding("ShowOnlyActiveElements")
                    {
                        Source = this.ConfigurationProperties,
                        Converter = new BoolInverseConverter()
                    };
                    ocw.SetBinding(SelectMembersWindow.ShowInactiveElementsProperty, showInactiveElementsBinding);

                    Binding activeElementsColorBinding = new Binding("ListForeground")
                    {
                        Source = this.ConfigurationProperties
                    };
                    ocw.SetBinding(SelectMembersWindow.ActiveElementsColorProperty, activeElementsColorBinding);

                    Binding backgroundColorBinding = new Binding("Background")
                    {
                        Source = this.ConfigurationProperties
                    };
                    ocw.SetBinding(SelectMembersWindow.BackgroundColorProperty, backgroundColorBinding);
                }
                else
                {
                    ocw.ExtendedUIElementsVisibility = Visibility.Visible;
                    // ShowInactiveElements is the inverse of ShowOnlyActiveElements, as in the
                    // constructor argument above.
                    ocw.ShowInactiveElements = !SelectorConfigurationProperties.ShowOnlyActiveElements;
                }
                // Both kinds of window send picked members through ManageNewSelection and send
                // their reset button to EntityReset_Click.
                ocw.ItemsSelected += ocw_ItemsSelected;
                ocw.ButtonReset_Clicked += EntityReset_Click;

                return ocw;
            }
            return null;
        }

        private void SetPopupSearchVisibility(SelectMembersWindow ocw)
        {
            // A vertical orientation hides the popup search box; any other orientation shows it.
            if (SelectorConfigurationProperties.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                ocw.PopupSearchVisibility = Visibility.Collapsed;
            }
            else
            {
                ocw.PopupSearchVisibility = Visibility.Visible;
            }
        }

        private void ocw_ItemsSelected(object sender, ItemsSelectedEventArgs e)
        {
            this.ManageNewSelection(e.NewUserSelection);
        }

        private void Occurrences_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            var ocw = args.DialogContent as SelectMembersWindow;
            if (ocw != null)
            {
                // A selection is applied only when the dialog was closed with the Select or
                // Exclude button and holds a new selection; cancelling or any other closing button
                // leaves the filters as they are.
                if (args.ClickedClosingButton != null
                    && (args.ClickedClosingButton == ocw.SelectButton || args.ClickedClosingButton == ocw.ExcludeButton))
                {
                    if (ocw.NewUserSelection != null)
                    {
                        this.ManageNewSelection(ocw.NewUserSelection);
                    }
                }
            }
        }

        private void ManageNewSelection(UserSelection newUserSel)
        {
            // Hands the selection to the shared selecting logic together with the selected
            // database, the screen filters and the owner screen Guid. OwnerScreenObj must be
            // non-null here because its Guid is read directly.
            SelectingControlExtension.ManageNewSelection(this, newUserSel, SelectorConfigurationProperties.SelectedDatabase, this.CurrentScreenFilters, this.OwnerScreenObj.Guid, false);
        }

        private void ctrl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control cancels a pending click, so a release after coming back in does
            // not open a dialog, and the cursor is restored.
            this.m_mouseDown = false;
            MouseManager.SetToNull();
            IsMouseInside = false;
        }

        private void ctrl_MouseEnter(object sender, MouseEventArgs e)
        {
            // The hand cursor appears only when a click can open a dialog, matching the early
            // returns in ctrl_MouseLeftButtonUp.
            if (BoardContext.Current.IsDesignMode == false && SelectorConfigurationProperties.ShowCompleteList == false)
            {
                MouseManager.SetHand();
            }
            IsMouseInside = true;
        }

		#region Silverlight

		public TransitToolboxControl AddSilverlightControl(
			List<TransitToolboxControl> targetList, 
			ClientFilters clientFilters, 
			ServerFilters serverFilters, 
			BoardLayoutDirectProxyResult layoutResults, 
			Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, 
			Guid masterObjectGuid,
			Screen screen)
		{
			var returnCtrl = new TransitSelector(this, masterObjectGuid);
			// Only an entity index above 0 gets labels and elements; otherwise the transit control
			// is simply marked as cached.
			if (SelectorConfigurationProperties.SelectedEntityIdx > 0)
			{
                returnCtrl.SelectorConfigurationProperties.ShowCompleteList = this.SelectorConfigurationProperties.ShowCompleteList;

				var dd = BoardContext.Current.GetDataDictionary(this.SelectorConfigurationProperties.SelectedDatabase);
				if (dd == null)
				{
					// A missing dictionary or entity is reported through EntityName text instead
					// of an exception, and the counts and elements are then left unset.
					returnCtrl.SelectorConfigurationProperties.EntityName = "DataDictionary is null.";
				}
				else
				{
					var entity = dd.GetEntity(this.SelectorConfigurationProperties.SelectedEntityIdx);
					if (entity == null)
					{
						returnCtrl.SelectorConfigurationProperties.EntityName = "entity is null.";
					}
					else
					{
						returnCtrl.SelectorConfigurationProperties.DisplayModeToUse = Utils.GetRealDisplayMode(this.SelectorConfigurationProperties.DisplayMode, entity);
						// The counts come from the clientFilters argument, not from
						// CurrentScreenFilters. For example 5 active out of 20 gives "{5/20}" and
						// 5.0 / 20 * 100 = 25; the first operand is cast to double to avoid
						// integer division. With no count the label is "{n/a}" and the percent
						// 100.
						if (clientFilters != null && clientFilters.ActiveCountSelection.ContainsKey(this.SelectorConfigurationProperties.SelectedDatabase)
							&& clientFilters.ActiveCountSelection[this.SelectorConfigurationProperties.SelectedDatabase].ContainsKey(this.SelectorConfigurationProperties.SelectedEntityIdx))
						{
							returnCtrl.SelectorConfigurationProperties.ActiveCountLabel = "{" + clientFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase][SelectorConfigurationProperties.SelectedEntityIdx].ToString() + "/" + entity.CoreEntity.ItemNumber.ToString() + "}";
                            returnCtrl.SelectorConfigurationProperties.ActiveCountPercent = (double)clientFilters.ActiveCountSelection[SelectorConfigurationProperties.SelectedDatabase][SelectorConfigurationProperties.SelectedEntityIdx] / entity.CoreEntity.ItemNumber * 100;
                        }
						else
						{
							returnCtrl.SelectorConfigurationProperties.ActiveCountLabel = "{n/a}";
							returnCtrl.SelectorConfigurationProperties.ActiveCountPercent = 100;
						}
						returnCtrl.SelectorConfigurationProperties.EntityName = Localize.Capsule(entity.Extended);
						// An entity counts as cached when it uses caching or is temporal, and only
						// cached entities get a full element list copied into the transit control.
						returnCtrl.SelectorConfigurationProperties.IsEntityCached = entity.Caching || entity.IsTemporal;

                        var list = new BoardClientLibrary.DataStructures.EntityElementsList(entity, this.SelectorConfigurationProperties.SelectedDatabase, string.Empty, SearchOption.LightMembers);
						var elements = list.Elements;

						if (returnCtrl.SelectorConfigurationProperties.IsEntityCached)
						{
							returnCtrl.SelectorConfigurationProperties.AllElements = new List<TransitEntityMember>();

                            var orderedElements = elements;

							var activeElements = new List<Element>();
							bool hasActive = false;
							// An element is marked inactive only when the server filters hold a
							// filter for this exact entity; the first Find checks that such a
							// filter exists and the second one fetches it.
							if (serverFilters != null && serverFilters.Selections != null
								&& serverFilters.Selections.ContainsKey(this.SelectorConfigurationProperties.SelectedDatabase))
							{
								FilterParams serverSelection;
								if (serverFilters.Selections[this.SelectorConfigurationProperties.SelectedDatabase].Find(
									fp => fp.EntityIdx == this.SelectorConfigurationProperties.SelectedEntityIdx) != null)
								{
									serverSelection = serverFilters.Selections[this.SelectorConfigurationProperties.SelectedDatabase].Find(
										fp => fp.EntityIdx == this.SelectorConfigurationProperties.SelectedEntityIdx);

									activeElements = list.GetActiveElements(serverSelection);
									hasActive = true;
								}
							}

							if (orderedElements != null)
							{
								foreach (var elem in orderedElements)
								{
									// With no filter for the entity every element is flagged
									// active; otherwise only the elements returned by
									// GetActiveElements are flagged active.
									returnCtrl.SelectorConfigurationProperties.AllElements.Add(
										new TransitEntityMember(elem, returnCtrl.SelectorConfigurationProperties.DisplayModeToUse,
											hasActive == true ? (hasActive == true && activeElements.Contains(elem) == true) : true));
								}
							}
						}
					}
				}
			}
			else
			{
				returnCtrl.SelectorConfigurationProperties.IsEntityCached = true;
			}

			// Layout and the addition to targetList happen in every branch, including the ones
			// that report a missing dictionary or entity.
			this.ExecuteLayoutAndAddSilverlightControl(returnCtrl, targetList, layoutResults, ExecuteLayoutCallback);

			return returnCtrl;
		}

		#endregion Silverlight
	}
}
