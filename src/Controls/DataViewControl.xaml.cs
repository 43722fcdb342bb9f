/*
 * Hosts a Board DataView on top of an Infragistics XamDataGrid and renders it for three targets:
 * the desktop page, Silverlight transit objects and mobile snapshots. The export paths build a
 * TransitDataView, run the layout and fill its data table through DataTableUtils.FillDataTable.
 * The mobile path also saves a PNG of the control. Row clicks drive master selection and drill
 * down, always at drill slot 0, because CurrentDrillLevel is fixed at 0. Mouse and selection
 * events show or hide the floating command buttons, and ManagePanelVisibility keeps their
 * container panel in step with them. A context menu item replaces the control with a
 * DXDataViewControl in the page designer or in its container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Shapes;

using BoardClientLibrary;
using BoardSharedStructures;
using BoardBaseClasses;
using BoardUtilities;
using BoardUILibrary;
using BoardCapsuleManager;
using BoardServerInterface;

using Infragistics.Windows.DataPresenter;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Procedures;
using BoardToolbox.Controls.DXGrid;
using DevExpress.Xpf.Grid;
using System.Windows.Markup;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for DataViewControl.xaml
	/// </summary>
	public sealed partial class DataViewControl : DataViewAbstractControl, ISilverlightControlProvider, IMobileControlProvider, IHasCommandBindings, ISelectingControl, IDrillableControl
	{
		/// <summary>
		/// Set by the crop button and cleared by the reset button; it is the only input to
		/// ResetSelectionButtonVisibility.
		/// </summary>
		private bool selectButtonPressed;

		/// <summary>
		/// Runs the layout into a new TransitDataView, then fills its data table using this
		/// control's configuration and the ATO/master merge list.
		/// </summary>
		public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, BoardSharedStructures.ClientFilters clientFilters, BoardSharedStructures.ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
		{
			// Creo la nuova Dataview
			var tdv = new TransitDataView(this, DataViewConfigurationProperties, masterObjectGuid, false);

            // Layoutizza i dati
			ExecuteLayoutAndAddSilverlightControl(tdv, targetList, layoutResults, ExecuteLayoutCallback);

			// CanInsertNewMember is copied to the transit object only when the control is not in
			// an active ATO container.
			var ato = GetMyATOContainer();
			if (ato == null || !ato.IsActive)
				tdv.DataViewConfigurationProperties.CanInsertNewMember = DataViewConfigurationProperties.CanInsertNewMember;

			// Any exception from formatter setup is ignored, so the table is still filled, with
			// whatever m_RowFormatterSettings already holds.
			try {
				InitializeRowFormatterSettings();
			} catch {}

			// Riempio il datatable ed il datagrid in base ai risultati del layout
			DataTableUtils.FillDataTable(tdv,
				Layout,
				Result,
				DataViewConfigurationProperties,
				base.m_RowFormatterSettings,
				true,
				base.GetLastLayoutAnalysis(clientFilters),
				false,
				clientFilters,
				MergeATOandMasterForSilverlight());

			// Restituisco la Dataview
			return tdv;
		}


        /// <summary>
        /// Builds a BoardMobileDataView and writes its PNG snapshot. When forceColors is true,
        /// PrintColors is forced on while the table is filled.
        /// </summary>
        public BoardMobileControl RenderMobileControl(ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Screen scr, string ImageFolderPath, string remoteImageFolderPath, bool forceColors)
        {
			// The shared configuration object is changed in place, so its old value is kept here
			// and put back further down.
			bool oldPrintColors = DataViewConfigurationProperties.PrintColors;
			if (forceColors)
				DataViewConfigurationProperties.PrintColors = true;

			// Creo la nuova Dataview
			var tdv = new TransitDataView(this, DataViewConfigurationProperties, Guid.Empty, false);

            // Layoutizza i dati
            ExecuteLayoutAndAddSilverlightControl(tdv, null, layoutResults, ExecuteLayoutCallback);

			// As in the Silverlight path, a failure here is ignored and the table fill goes ahead.
			try {
				InitializeRowFormatterSettings();
			} catch { }

			// Riempio il datatable ed il datagrid in base ai risultati del layout
			DataTableUtils.FillDataTable(tdv,
				Layout,
				Result,
				DataViewConfigurationProperties,
				base.m_RowFormatterSettings,
				true,
				base.GetLastLayoutAnalysis(clientFilters),
				true,
				clientFilters,
				new List<int>());


			// The mobile view wraps the compressed table together with the current Result row
			// attributes and Layout.
			BoardMobileDataView dv = new BoardMobileDataView(tdv, tdv.CompressedDataTable, Result.SpreadRowAttributes, Layout);

			// PrintColors is restored before the snapshot is taken, so the saved image is rendered
			// with the caller's original setting.
			DataViewConfigurationProperties.PrintColors = oldPrintColors;

            GenerateDataviewImage(ImageFolderPath, remoteImageFolderPath, dv);

            return dv;
        }


        /// <summary>
        /// Always returns null; callers of this method get no image.
        /// </summary>
        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            return null;
        }


        /// <summary>
        /// Renders the control to a PNG in ImageFolderPath and stores the matching remote path and
        /// a 300-wide display size on dv.
        /// </summary>
        public void GenerateDataviewImage(string ImageFolderPath, string remoteImagePath, BoardMobileDataView dv)
        {
            Brush prevBkgBrush = null;
            // An image background is swapped for plain white during the snapshot; the original
            // brush is put back at the end of the method.
            if (ConfigurationProperties.Background != null && ConfigurationProperties.Background is ImageBrush)
            {
                prevBkgBrush = ConfigurationProperties.Background;
                ConfigurationProperties.Background = new SolidColorBrush(Colors.White);
            }
            // The drop shadow is turned off here, and this method does not turn it back on.
            DeactivateDropShadow();


            // PrepareForPrinting is paired with PrintingCompleted further down, and the snapshot
            // is taken between the two calls.
            PrepareForPrinting();

            // A control that was never given an explicit size is measured without limits, and it
            // takes the larger of its actual and desired sizes, so the bitmap is not zero-sized.
            if (double.IsNaN(Width) || double.IsNaN(Height) || Width <= 0 || Height <= 0)
            {
                Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Width = Math.Max(ActualWidth, DesiredSize.Width);
                Height = Math.Max(ActualHeight, DesiredSize.Height);
            }

            SelectTheRightLabelPresenterStyle();
            SelectTheRightRecordSelectorStyle();

            // With no Layout there is nothing to display, and only the visual tree is refreshed.
            if (Layout != null)
                DisplayLayoutResult();
            UpdateLayout();

            // Measuring the inner grid can throw; the exception is ignored so that the snapshot
            // still happens.
            try
            {
                XamDataGridControl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }
            catch
            {

            }

			// A fresh GUID keeps each snapshot file name unique. The same name is used for the
			// local path (backslash) and the remote path (forward slash).
			var guid = Guid.NewGuid();
            string fpath = ImageFolderPath + @"\mob-" + guid + ".png";

            BoardUtilities.Utils.SaveBitmapImageSnapshot(this, (int)Width, (int)Height, fpath, 48, false);
            BoardClientUtils.GetRelativePosition(XamDataGridControl, this, new Point(0, 0));
            dv.TempImagePath = remoteImagePath + @"/mob-" + guid + ".png";
            // The display width is fixed at 300 and the height keeps the aspect ratio: for example
            // Width 600 and Height 400 give 400/600*300 = 200.
            dv.TempImageSize = new Size(300, Height/Width*300);

            PrintingCompleted();

            if (prevBkgBrush != null)
                ConfigurationProperties.Background = prevBkgBrush;
        }


        /// <summary>
        /// Wires grid events and resets the grid before subscribing to PropertyChanged. Outside the
        /// proxy service it also adds the upgrade item to the context menu.
        /// </summary>
        public DataViewControl()
        {
            InitializeComponent();

			InitializeGridEvents();

            ResetGrid(true);

			PropertyChanged += DataViewControl_PropertyChanged;

			// Starts with an empty selection table, so ResetSelection always has a collection to
			// read.
			CurrentUserSelections = new GenericSerializableHashtable<string, System.Collections.Generic.SortedDictionary<int, List<int>>>();

			// The upgrade menu item is added only in the interactive client, not when running as
			// the proxy service.
			if (!BoardContext.Current.IsProxyService)
			{
				var switchMenuItem = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button
				{
					Label = Localize.Me("Upgrade DataView"),
				};
				// The item's visibility follows EditModeMenuItemBinding, so it shows only in the
				// mode that binding reflects.
				switchMenuItem.SetBinding(ButtonBase.VisibilityProperty, EditModeMenuItemBinding);
				switchMenuItem.Click += switchToNewDataViewMenuItem_Click;

				((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)ContextMenu.Items[0]).Items.Add(switchMenuItem);
			}
		}

		/// <summary>
		/// Asks for confirmation, then builds a DXDataViewControl with the same ID, a cloned
		/// configuration and a cloned Layout. It swaps that control in for this one and restores
		/// the canvas position.
		/// </summary>
		private void switchToNewDataViewMenuItem_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
		{
			if (BoardUtilities.BoardMessageBox.Show("Do you want to upgrade the existing DataView to the new one?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
				return;

			// Without a screen that has a page designer, there is nowhere to swap the control, so
			// nothing happens.
			var screen = BoardContext.Current.GetScreen(OwnerScreen);
			if (screen?.PageDesigner == null)
				return;

			// An automatic (NaN) width or height is replaced with the rendered size, so this
			// control ends up with explicit dimensions.
			if (double.IsNaN(Width))
				Width = ActualWidth;
			if (double.IsNaN(Height))
				Height = ActualHeight;

			var newDataView = new BoardToolbox.Controls.DXGrid.DXDataViewControl
			{
				ID = this.ID,
				ConfigurationProperties = (ControlConfigurationProperties)DataViewConfigurationProperties.Clone(),
				Layout = Layout.Clone(),
			};

			// The position is read before the swap, because this control leaves the canvas during
			// it.
			var curLeft = InkCanvas.GetLeft(this);
			var curTop = InkCanvas.GetTop(this);

			// A top-level control is replaced by pasting the new one's XAML as a DataObject. The
			// designer builds its own instance from that XAML, so the in-memory template is
			// disposed afterwards.
			if (screen.PageDesigner.Children.Contains(this))
			{
				var data = new DataObject();
				data.SetData(DataFormats.Xaml, System.Windows.Markup.XamlWriter.Save(newDataView));
				screen.PageDesigner.AddObject(data);
				screen.PageDesigner.DeleteObject(this);
				newDataView.Dispose();
			}
			else
			{
				// Otherwise the control lives inside a container. The first container whose
				// user-dropped object is this control receives the new control and loses this one,
				// and the search stops there.
				var containers = screen.PageDesigner.Children.GetAllContainers();
				foreach (var container in containers.OfType<BoardBaseContainerControl>())
				{
					var objectOk = false;
					foreach (FrameworkElement obj in container.GetControlList())
					{
						var userDroppedObj = container.GetUserDroppedObject(obj);
						if (object.Equals(userDroppedObj, this))
						{
							container.AddControl(newDataView);
							container.RemoveControl(this);
							objectOk = true;
							break;
						}
					}
					if (objectOk)
						break;
				}
			}

			// The replacement is found by ID among all designer children. It gets the saved left
			// and top only if it turns up as a DXGridControl.
			var newObj = screen.PageDesigner.AllChildren.OfType<DXGridControl>().FirstOrDefault(x => x.ID == newDataView.ID);
			if (newObj != null)
			{
				InkCanvas.SetLeft(newObj, curLeft);
				InkCanvas.SetTop(newObj, curTop);
			}
		}

		/// <summary>
		/// Only IsMasterLayout changes matter here: they switch the record selector style between
		/// master and normal look.
		/// </summary>
		private void DataViewControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IsMasterLayout))
			{
				SelectTheRightRecordSelectorStyle();
			}
		}

		/// <summary>
		/// This control has no drill levels, so every drill-down action is stored and read at key
		/// 0.
		/// </summary>
		public override int CurrentDrillLevel
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Disables the grid and shows the placeholder; DisplayLayoutResult hides the placeholder
        /// again once a layout is shown.
        /// </summary>
        public override void ResetDataEntryFromATOContainer()
        {
			DisableDataview();

			// Visibilità delle immagini placeholder
			placeholderImage.Visibility = Visibility.Visible;
		}



		// ***************************************
		// LAYOUTIZZATION AND GRID UPDATING
		// ***************************************
		protected override void DisplayLayoutResult()
		{
			// Visibilità delle immagini placeholder
			placeholderImage.Visibility = Visibility.Hidden;

            // The base class does the grid fill; the panel visibility is recomputed afterwards
            // because the set of visible buttons may have changed.
            base.DisplayLayoutResult();

			ManagePanelVisibility();
		}

		/// <summary>
		/// The Handled flag stops the click from bubbling to the grid and being treated as a row
		/// click.
		/// </summary>
		void ButtonExpandGraph_Click(object sender, RoutedEventArgs e)
		{
			ExpandGroups();

			e.Handled = true;
		}
		void ButtonCollapseGraph_Click(object sender, RoutedEventArgs e)
		{
			CollapseGroups();

			e.Handled = true;
		}

		// ***********
		// UTILITIES
		// ***********
		public override void Dispose()
		{
			// Removes the handler added in the constructor, so this instance is no longer
			// referenced through its own event.
			dataviewDropOverlay.Dispose();
			PropertyChanged -= DataViewControl_PropertyChanged;
			base.Dispose();
		}


		// Sempre valido
		public override void MasterCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Horizontally aligned layouts ignore master clicks entirely.
			if (Layout != null && Layout.CoreLayout.Align == BoardUtilities.AlignDirection.Horizontal)
				return;
			// The parameter is expected to be a DataRecord. Clicks on the add-new row and calls
			// made before a Layout exists are ignored.
			var record = e.Parameter as DataRecord;
            if ((record != null) && (CheckAddNewRowClick(record) == false) && Layout != null)
            {
                var val = (BoardDataViewValue)record.Cells[0].Value; //the first cell MUST be the grouped one
                // Dataview di routing
                if (this.IsMasterLayout)
                {
                    // Logic and Child rows build a drill-down list from the row and publish it as
                    // the MasterSelection, then force a screen refresh so dependent objects
                    // re-query.
                    if (val.RowAttribute.LTVGtype == LTVGenum.Logic || val.RowAttribute.LTVGtype == LTVGenum.Child)
                    {
                        var list = LayoutUtilities.CreateListDrillDownFrom(Layout.CoreLayout, Result, val.RowAttribute, this.IsMasterLayout); // Lista dei drill downs da aggiungere
                        this.MasterSelection = new BoardBaseClasses.MasterSelection(list, Layout.CoreLayout.DatabaseName, ID);
						// force ref
						var args = new ScreenEventArgs(OwnerScreen, ID, Layout.CoreLayout.DatabaseName);
                        WorkspaceCommands.RefreshScreen.Execute(args, this); // Aggiorno la pagina
                    }
                    else if (val.RowAttribute.LTVGtype == LTVGenum.Group) // Gruppo non attivabile
                    {
                        // Group rows cannot be master-selected, so the selection is cleared and
                        // the screen is refreshed.
                        this.MasterSelection = null;
						// force ref
						var args = new ScreenEventArgs(OwnerScreen, ID, Layout.CoreLayout.DatabaseName);
						WorkspaceCommands.RefreshScreen.Execute(args, this); // Aggiorno la pagina
					}
					// Aggiorno le proprietà
					NotifyPropertyChanged(nameof(IsMasterLayout));

                }
            }
        }

        // ***************
        // DRILL DOWN COMMANDS***
        // Solo se è un drill down da salvare
        public override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Drill down is refused when disabled in configuration, when there is no Layout, or
            // when the layout is horizontal.
            if (ConfigurationProperties.DisableDrillDown)
                return;
            if (Layout == null || Layout.CoreLayout.Align == BoardUtilities.AlignDirection.Horizontal)
                return;
            var record = e.Parameter as DataRecord;
            if ((record != null) && (CheckAddNewRowClick(record) == false))
            {
                // If an action is already stored at slot 0 it runs directly; otherwise the
                // configuration dialog opens for the same record.
                if (Layout.DrillDownActions.ContainsKey(0))
                {
                    var val = (BoardDataViewValue)record.Cells[0].Value; //the first cell MUST be the grouped one
                    OpenDrillDownWindow(Layout.DrillDownActions[0], val.RowAttribute);
                }
                else
                {
                    OnConfigureDrillDownCommand(sender, e); // Configura il drill down
                }
            }
        }

		/// <summary>
		/// Margin and Visibility are never written when this control is serialized; all other
		/// properties go through the base rule.
		/// </summary>
		protected override bool ShouldSerializeProperty(DependencyProperty dp)
		{
			if (dp.Name == nameof(FrameworkElement.Margin) || dp.Name == nameof(Visibility))
				return false;
			return base.ShouldSerializeProperty(dp);
		}

		/// <summary>
		/// Opens a modal DrillDownWindow, prefilled from slot 0 if an action exists.
		/// CurrentDrillLevel == 0 is always true here.
		/// </summary>
		public override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (ConfigurationProperties.DisableDrillDown)
                return;
            if (Layout != null && Layout.CoreLayout.Align == BoardUtilities.AlignDirection.Horizontal)
                return;
            var record = e.Parameter as DataRecord;
            if ((record != null) && (CheckAddNewRowClick(record) == false) && Layout != null)
            {
                var drilldownWindow = Layout.DrillDownActions.ContainsKey(0) ?
                    new DrillDownWindow(Layout, Layout.DrillDownActions[0], CurrentDrillLevel == 0) :
                    new DrillDownWindow(Layout, CurrentDrillLevel == 0);
                var modal = new BoardModalWindow(
                    drilldownWindow, 
                    drilldownWindow.OkButton, 
                    drilldownWindow.CancelButton);
                // The window uses its simple mode when the control is maximized or when the client
                // is not in design mode.
                drilldownWindow.IsSimpleMode = IsMaximized || !BoardContext.Current.IsDesignMode;
                modal.Title = Localize.Me("Drill Down Configuration");
                modal.WindowClosed += (sender2, args2) =>
                {
                    // Only the OK button has an effect. A chosen action goes through
                    // OpenDrillDownWindow; choosing none deletes the slot 0 action.
                    if (args2.ClickedClosingButton == drilldownWindow.OkButton)
                    {
						if (drilldownWindow.TrueAction != null)
                        {
                            var val = (BoardDataViewValue)record.Cells[0].Value; //the first cell MUST be the grouped one
                            OpenDrillDownWindow(drilldownWindow.TrueAction, val.RowAttribute);
                        }
                        else
                        {
                            if (Layout.DrillDownActions.ContainsKey(0))
                            {
                                Layout.DrillDownActions.Remove(0);
                            }
                            // These notifications let bindings on the drill level and the current
                            // action refresh after the removal.
                            NotifyPropertyChanged(nameof(CurrentDrillLevel));
                            NotifyPropertyChanged(nameof(CurrentDrillDownAction));
                        }
                    }
                };
                modal.ShowDialog();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs the three executable action types at once. Any other action type is only stored at
        /// slot 0, replacing whatever was there.
        /// </summary>
        protected override void OpenDrillDownWindow(AbstractDrillDownAction action, SpreadRowAttribute selectedRow)
        {
            if (ConfigurationProperties.DisableDrillDown)
                return;
            // Non posso effettuare DD espandendo a tutto schermo
            if (IsMaximized && !(action is ContinueDrillDownAction))
            {
                // While maximized, only ContinueDrillDownAction is allowed; every other type shows
                // this message and stops.
                BoardMessageBox.Show("This operation cannot be performed while the object is maximized");
                return;
            }

            if (action is ContinueDrillDownAction) // Continua drill downs
            {
                // The continue drill passes a row format built from the clicked row and the
                // current formatter settings, along with the ATO container. ignoreMaster is set
                // when this control is itself the master.
                DrillDownHelper.ExecuteDrillDown(Layout, Layout.DrillDownActions, Result, (ContinueDrillDownAction)action, selectedRow, DataViewConfigurationProperties, 0, null, OwnerScreenObj, IsMaximized, false, customRowFormat: DXGrid.DXUtils.GetRowFormatForDrill(selectedRow, null, DataViewConfigurationProperties, m_RowFormatterSettings, Result), atoContainer: GetMyATOContainer(), ignoreMaster: IsMasterLayout);
            }
            else if (action is GotoScreenDrillDownAction) // Vai su schermata
            {
                DrillDownHelper.ExecuteGotoScreen(Layout, Layout.DrillDownActions, 0, (GotoScreenDrillDownAction)action, BoardContext.Current.CurrentCapsule.Path, Layout.CoreLayout.DatabaseName, this.CurrentScreenFilters, null, selectedRow, Result, false);
            }
            else if (action is DrillThroughDrillDownAction) // DrillThrough
            {
                DrillDownHelper.ExecuteDrillThrough(Layout, Layout.DrillDownActions, 0, (DrillThroughDrillDownAction)action, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, null, selectedRow, Result, false);
            }
            else
            {
                // Storing the action here is what later lets OnDrillDownCommandExecute run it
                // without showing the dialog.
                Layout.DrillDownActions.AddOrReplace(0, action);
            }

            // Notifico il cambiamento
            NotifyPropertyChanged(nameof(CurrentDrillLevel));
            // Sent after every branch, including the stored-action case, so anything bound to the
            // current action is updated.
            NotifyPropertyChanged(nameof(CurrentDrillDownAction));
        }

        /// <summary>
        /// Runs the procedure only when the parameter is a CoreProcedure, the grid's active record
        /// is a data row, and the stored slot 0 action is a procedure drill.
        /// </summary>
        protected override void OnDrillProcedureCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var proc = e.Parameter as CoreProcedure;
            if (proc != null && Grid.ActiveRecord is DataRecord && CurrentDrillDownAction is ProcedureDrillDownAction)
            {
                // As elsewhere, cell 0 of the row holds the grouped value whose row attribute
                // identifies the member.
                var row = ((BoardDataViewValue)((DataRecord)Grid.ActiveRecord).Cells[0].Value).RowAttribute;
                DrillDownHelper.ExecuteProcedure(Layout, Layout.DrillDownActions, 0, (ProcedureDrillDownAction)CurrentDrillDownAction, proc, CurrentScreenFilters, Layout.CoreLayout.DatabaseName, null, row, Result, false);
            }
        }

        public override Infragistics.Windows.DataPresenter.XamDataGrid Grid
        {
            get { return XamDataGridControl; }
        }

		public override string GetObjectFriendlyName
		{
			get { return Localize.Me("DataView"); }
		}
		#region drop events
		/// <summary>
		/// Buttons that change data (insert, save, undo, lock, unlock) show only when the control
		/// is not inside an active ATO container.
		/// </summary>
		private void Grid_MouseEnter(object sender, MouseEventArgs e)
		{
			if (!BoardClientUtils.IsInsideActiveATOContainer(this))
			{
				// Lock/Unlock buttons visibility
				if (CanShowInsertNewMember())
					InsertItemButton.Visibility = Visibility.Visible;
				if (DataEntryEnabled)
				{
					// Save and Undo show only when online data entry is not allowed; lock and
					// unlock show whenever data entry is enabled.
					if (!OnlineDataEntryAllowed())
					{
						SaveItemButton.Visibility = Visibility.Visible;
						UndoItemButton.Visibility = Visibility.Visible;
					}

					LockItemButton.Visibility = Visibility.Visible;
					UnlockItemButton.Visibility = Visibility.Visible;
				}
			}
			// Expand/Collapse Group buttons visibility
			if ((Layout != null) && (Layout.CoreLayout.ByRowIdx.Count > 1) && !IsFullFlattenDW())
				ExpandCollapseIcons.Visibility = Visibility.Visible;

			// Runs after the button changes above, so the panel shows whenever at least one button
			// is visible.
			ManagePanelVisibility();

			NotifyPropertyChanged(nameof(ResetSelectionButtonVisibility));
		}

		/// <summary>
		/// A full flatten means FlattenGroups with FlattenLevel 0; in that case there are no
		/// groups, so expand and collapse are hidden.
		/// </summary>
		private bool IsFullFlattenDW()
		{
			return this.DataViewConfigurationProperties.FlattenGroups && this.DataViewConfigurationProperties.FlattenLevel == 0;
		}

		/// <summary>
		/// The panel is visible exactly when at least one of its eight buttons is visible, and
		/// collapsed when none is.
		/// </summary>
		private void ManagePanelVisibility()
		{
			if ((InsertItemButton.Visibility == Visibility.Visible) ||
			(SaveItemButton.Visibility == Visibility.Visible) ||
			(UndoItemButton.Visibility == Visibility.Visible) ||
			(UnlockItemButton.Visibility == Visibility.Visible) ||
			(LockItemButton.Visibility == Visibility.Visible) ||
            (ExpandCollapseIcons.Visibility == Visibility.Visible) ||
			(ResetSelectionButton.Visibility == Visibility.Visible) ||
			(CropItemButton.Visibility == Visibility.Visible))
				CollapseAllStackPanel.Visibility = Visibility.Visible;
            else
				CollapseAllStackPanel.Visibility = Visibility.Collapsed;
			NotifyPropertyChanged(nameof(ResetSelectionButtonVisibility));
        }
		/// <summary>
		/// Needs all four: the configuration flag, at least a Regular licence, a Layout, and a
		/// database that is not read-only.
		/// </summary>
		private bool CanShowInsertNewMember()
		{
			return DataViewConfigurationProperties.CanInsertNewMember &&
				LicenseUtils.IsAtLeast(BoardSharedStructures.Security.LicenseType.Regular) &&
				Layout != null &&
				BoardContext.Current.GetDbSecuritySettings(Layout.CoreLayout.DatabaseName).DbAccessMode != BoardSharedStructures.Security.DatabaseAccessMode.ReadOnly;
		}

		/// <summary>
		/// The crop button is offered only when at least one cell is selected and the control is
		/// not maximized.
		/// </summary>
		private void Grid_SelectedItemsChanged(object sender, Infragistics.Windows.DataPresenter.Events.SelectedItemsChangedEventArgs e)
		{
			CropItemButton.Visibility = Grid.SelectedItems.Cells.Count > 0 && !IsMaximized ? Visibility.Visible : Visibility.Collapsed;
			ManagePanelVisibility();
		}


		/// <summary>
		/// Crop and reset-selection visibility are left as they are, but the whole panel is
		/// collapsed, so no button shows until the mouse returns.
		/// </summary>
		private void Grid_MouseLeave(object sender, MouseEventArgs e)
		{
			InsertItemButton.Visibility = Visibility.Collapsed;
			SaveItemButton.Visibility = Visibility.Collapsed;
			UndoItemButton.Visibility = Visibility.Collapsed;
			LockItemButton.Visibility = Visibility.Collapsed;
			UnlockItemButton.Visibility = Visibility.Collapsed;
			ExpandCollapseIcons.Visibility = Visibility.Collapsed;
			NotifyPropertyChanged(nameof(ResetSelectionButtonVisibility));
			CollapseAllStackPanel.Visibility = Visibility.Collapsed;
		}
		#endregion
		/// <summary>
		/// Hidden from designer serialization, so the command bindings are not written out with the
		/// control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new CommandBindingCollection CommandBindings
		{
			get { return base.CommandBindings; }
		}

		public Visibility ResetSelectionButtonVisibility => selectButtonPressed ? Visibility.Visible : Visibility.Collapsed;

		/// <summary>
		/// Hidden from designer serialization. It is passed to GetEntitiesList when the selection
		/// is reset.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections { get; set; }

		/// <summary>
		/// Clears the applied selection for this layout's database, using the entities found from
		/// CurrentUserSelections, then hides both the crop and reset buttons.
		/// </summary>
		private void ResetSelectionButton_Click(object sender, RoutedEventArgs e)
		{
			this.ResetSelection(Layout.CoreLayout.DatabaseName, BoardClientUtils.GetEntitiesList(Layout.CoreLayout.DatabaseName, CurrentUserSelections), OwnerScreenObj);
			CropItemButton.Visibility = Visibility.Collapsed;
			selectButtonPressed = false;
			NotifyPropertyChanged(nameof(ResetSelectionButtonVisibility));
		}

		/// <summary>
		/// Values from selected cells that are not BoardDataViewValue are dropped before the
		/// selection is applied.
		/// </summary>
		private void CropSelectionButton_Click(object sender, RoutedEventArgs e)
		{
			selectButtonPressed = true;
			CropItemButton.Visibility = Visibility.Collapsed;
			var selectedCells = Grid.SelectedItems.Cells.Cast<Cell>().Select(cell => cell.Value).OfType<BoardDataViewValue>().ToList();
			this.ApplySelection(this, selectedCells);
		}

		/// <summary>
		/// Applies the base formatting first, then rebuilds the grid so the new settings show.
		/// </summary>
		public override void ApplyFormattingSettings(ControlConfigurationProperties formattingSettings)
		{
			base.ApplyFormattingSettings(formattingSettings);

			RefreshGrid(true, true, true);
		}

		/// <summary>
		/// The placeholder gets the same brush as the main border, so the two look the same while
		/// the placeholder is showing.
		/// </summary>
		protected override void SetMainBackground(Brush background)
		{
			MainBrd.Background = background;
			placeholderImage.Background = background;
		}
	}
}
