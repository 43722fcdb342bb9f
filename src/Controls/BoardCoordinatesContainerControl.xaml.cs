using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Xml.Serialization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using CheckBox = ActiproSoftware.Windows.Controls.Ribbon.Controls.CheckBox;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using ContextMenu = System.Windows.Controls.ContextMenu;

using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for BoardCoordinatesContainerControl.xaml
	/// </summary>
	public partial class BoardCoordinatesContainerControl : BoardBaseContainerControl, IBoardGenericWrapperControl, IBoardWYSIWYGPrintingObject, ICoordinateControl, ISilverlightControlProvider
	{
		private const int rounder = 10;
		private const int deltaMove = 1;

		private Button printAsSingleObject;
		private CheckBox lockSizeObject;

		/// <summary>
		/// Holds board panel container configuration properties
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BoardPanelContainerConfigurationProperties BoardPanelContainerConfigurationProperties
		{
			get { return (BoardPanelContainerConfigurationProperties)ConfigurationProperties; }
			set
			{
				ConfigurationProperties = value;
				NotifyPropertyChanged("BoardPanelContainerConfigurationProperties");
			}
		}

		/// <summary>
		/// ConfigurationProperties Property. Gets and sets the element's configuration properties.
		/// </summary>
		/// <value>A ControlConfigurationProperties instance.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ControlConfigurationProperties ConfigurationProperties
		{
			get
			{
				return base.ConfigurationProperties;
			}
			set
			{
				// A configuration of another type is copied field by field into a new panel
				// configuration, so the BoardPanelContainerConfigurationProperties getter can
				// always cast; null passes through unchanged.
				if (!(value is BoardPanelContainerConfigurationProperties) && (value != null))
				{
					BoardPanelContainerConfigurationProperties cp = new BoardPanelContainerConfigurationProperties { PrintAsSingleObject = false };
					// if property is not of this type clone it to the correct type
					Utils.ShallowCloneToAnotherObject(value, cp);
					value = cp;
				}
				base.ConfigurationProperties = value;
				// Bindings are rebuilt on every assignment because they hold the old configuration
				// object as their Source.
				ConfigureBindings();
			}
		}

		public override void AdjustInternalRatio(double widthRatio, double heightRatio)
		{
			// LockSize defaults to true, so children keep their positions unless the user unlocks
			// the size from the context menu.
			if (BoardPanelContainerConfigurationProperties.LockSize) return;

			base.AdjustInternalRatio(widthRatio, heightRatio);

			// overriden due to inner controls being located of canvas, and not of the container - therefore ratio work must be done manualy
		    foreach (BoardBaseControl ctrl in ControlList)
		    {
		        var curPoint = new Point {X = InkCanvas.GetLeft(ctrl), Y = InkCanvas.GetTop(ctrl)};
		        InkCanvas.SetLeft(ctrl, curPoint.X * widthRatio);
		        InkCanvas.SetTop(ctrl, curPoint.Y * heightRatio);
		    }
		}

		public BoardCoordinatesContainerControl()
		{
			// Set before InitializeComponent so that ConfigurationProperties is never null while
			// the XAML is loaded.
			ConfigurationProperties = new BoardPanelContainerConfigurationProperties();

			InitializeComponent();

			// This subscription to the shared context is removed in Dispose; without that, the
			// context would keep every panel alive.
			BoardContext.Current.PropertyChanged += BoardCoordinatesDesignerDesignModePropertyChanged;

			mainGrid.Background = BoardClientUtils.GetRasterBackground();
		}

		private void designer_MouseMove(object sender, MouseEventArgs e)
		{
			if (OwnerScreenObj != null && OwnerScreenObj.PageDesigner != null && OwnerScreenObj.PageDesigner is CoordinatesPageDesigner)
			{
				((CoordinatesPageDesigner)OwnerScreenObj.PageDesigner).ShowAlignmentLines(GetSelectedElements());
			}
		}

		public override void ActivateControl(FrameworkElement control)
		{
			designer.Select(new List<UIElement> { control });

		}

		public override void PrepareForPrinting()
		{
			base.PrepareForPrinting();

		    foreach (BoardToolboxControl ctrl in ControlList)
		    {
		        ctrl.PrepareForPrinting();
		    }
		}

		public override void PrintingCompleted()
		{
			base.PrintingCompleted();
            foreach (BoardToolboxControl ctrl in ControlList)
            {
                ctrl.PrintingCompleted();
            }
        }

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			// The proxy service builds no context menu, so printAsSingleObject and lockSizeObject
			// stay null there and ConfigureBindings skips them.
			if (!BoardContext.Current.IsProxyService)
			{
				//context menu
				if (ContextMenu == null)
				{
					ContextMenu = new ContextMenu();
					ContextMenu.Items.Add(new Menu());
				}
				// The first item of the context menu is a ribbon Menu: the BoardToolboxControl
				// constructor installs one, and a menu created just above gets one added.
				Menu menu = (Menu)ContextMenu.Items[0];

				printAsSingleObject = new Button();
				printAsSingleObject.Click += printAsSingleObject_Click;
				menu.Items.Add(printAsSingleObject);

				lockSizeObject = new CheckBox { Label = Localize.Me("Lock Size") };
				menu.Items.Add(lockSizeObject);

				ConfigureBindings();
			}

			MouseMove += designer_MouseMove;
		}

		/// <summary>
		/// Called both from the configuration setter and from OnInitialized; the menu items may not
		/// exist yet on the first call, hence the null checks.
		/// </summary>
		private void ConfigureBindings()
		{
			if (printAsSingleObject != null)
			{
				var printAsSingleObjectBinding = new Binding("PrintAsSingleObject")
				{
					Source = BoardPanelContainerConfigurationProperties,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
					Converter = new PrintAsSingleObjectToDescriptionConverter()
				};
				printAsSingleObject.SetBinding(ControlBase.LabelProperty, printAsSingleObjectBinding);
			}

			if (lockSizeObject != null)
			{
				var lockSizeObjectBinding = new Binding("LockSize")
				{
					Source = BoardPanelContainerConfigurationProperties,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				};
				lockSizeObject.SetBinding(ButtonBase.IsCheckedProperty, lockSizeObjectBinding);
				lockSizeObject.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
			}
		}

		void printAsSingleObject_Click(object sender, ExecuteRoutedEventArgs e)
		{
			//if we changed it from print as multiple object to print as single we need to destroy the collection
			BoardPanelContainerConfigurationProperties.PrintAsSingleObject = !BoardPanelContainerConfigurationProperties.PrintAsSingleObject;
			// Switching to single-object printing clears the owner screen's print list so that it
			// gets rebuilt.
			if (BoardPanelContainerConfigurationProperties.PrintAsSingleObject && designer != null && PageDesigner != null)
			{
				PageDesigner.OwnerScreen.PrintList = null;
			}
			// Refreshes the label text explicitly after the toggle.
			BindingOperations.GetBindingExpression(printAsSingleObject, ControlBase.LabelProperty).UpdateTarget();
		}

		public override void ControlEventsInitialization()
		{
			base.ControlEventsInitialization();

            // Cleared first so that a repeated initialization does not register each command
            // twice.
            designer.CommandBindings.Clear();

			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, UndoExecuted, UndoCanExecute));
			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, RedoExecuted, RedoCanExecute));
			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, DeleteExecuted, DeleteCanExecute));
			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, PasteExecuted, PasteCanExecute));
			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CopyExecuted, CopyCanExecute));
			designer.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CutExecuted, CutCanExecute));

			designer.SelectionChanged += designer_SelectionChanged;
			designer.SelectionChanging += designer_SelectionChanging;

			// bind to display settings
			var ctrlBoarderBrushBinding = new Binding("ConfigurationProperties.BorderBrush") { Source = this };
			border.SetBinding(Border.BorderBrushProperty, ctrlBoarderBrushBinding);

			var ctrlBoarderThicknessBinding = new Binding("ConfigurationProperties.BorderThickness") { Source = this };
			border.SetBinding(Border.BorderThicknessProperty, ctrlBoarderThicknessBinding);

			var ctrlBackgroundBinding = new Binding("ConfigurationProperties.Background") { Source = this };
			border.SetBinding(Border.BackgroundProperty, ctrlBackgroundBinding);
		
			SetPlaceHolderVisibility(placeHolder);

			CheckDesignMode();

		    // Controls loaded with the panel get the same container button and z-order hookup that
		    // AddElementToControlList gives to newly dropped ones.
		    foreach (FrameworkElement ctrl in ControlList)
		    {
		        AddRemoveFromContainerButton(ctrl);
		        if (ctrl is BoardToolboxControl)
		        {
		            AddZIndexFunctions((BoardToolboxControl)ctrl);
		        }
		    }
		    SizeChanged += BoardCoordinatesContainerControl_SizeChanged;
		}

		private void AddZIndexFunctions(BoardToolboxControl ctrl)
		{
			ctrl.ParentContainer = SerializableCanvas;
		}

		private void SendToBackMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
		{
			SendToBack();
		}

		private void BringToFrontMenuItem_Click(object sender, ExecuteRoutedEventArgs e)
		{
			BringToFront();
		}

		void designer_SelectionChanging(object sender, InkCanvasSelectionChangingEventArgs e)
		{
		    foreach (UIElement element in e.GetSelectedElements())
		    {
		        element.Focus();
		    }
		}

		private void designer_SelectionChanged(object sender, EventArgs e)
		{
		}

	    void BoardCoordinatesContainerControl_SizeChanged(object sender, SizeChangedEventArgs e)
	    {
	        SetPlaceHolderVisibility(placeHolder);
	    }

		/// <summary>
		/// Can we execute undo command
		/// </summary>
		public void UndoCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
		}

		/// <summary>
		/// Default undo run
		/// </summary>
		public void UndoExecuted(object target, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// Can we execute redo command
		/// </summary>
		public void RedoCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
		}

		/// <summary>
		/// Default redo run
		/// </summary>
		public void RedoExecuted(object target, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// Can we execute delete command
		/// </summary>
		public void DeleteCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = designer.GetSelectedElements().Count > 0;
		}

		/// <summary>
		/// Default delete run
		/// </summary>
		public void DeleteExecuted(object target, ExecutedRoutedEventArgs e)
		{
            Collection<UIElement> toDelete = new Collection<UIElement>();

		    // The undo command records the selection before the elements are removed.
		    var command = new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, null, this, new Collection<UIElement>(designer.GetSelectedElements()));
            PageDesigner.CmdStack.Enqueue(command);

            // The selection is copied to a separate list so that removing children does not change
            // the collection being enumerated.
            foreach (UIElement ctrl in designer.GetSelectedElements())
            {
                toDelete.Add(ctrl);
                
                if (ctrl is BoardToolboxControl)
                {
                    ((BoardToolboxControl) ctrl).OnDelete();
                }
            }

            foreach (UIElement uiE in toDelete)
            {
                designer.Children.Remove(uiE);

                if (uiE is IDisposable)
                {
                    ((IDisposable)uiE).Dispose();
                }
            }
            SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// CanExcute determination of cut command
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void CutCanExecute(object sender, CanExecuteRoutedEventArgs args)
		{
			args.CanExecute = designer.GetSelectedElements().Count > 0;
		}

		/// <summary>
		/// OnExecute determination of cut command
		/// </summary>
		/// <param name="target"></param>
		/// <param name="e"></param>
		public void CutExecuted(object target, ExecutedRoutedEventArgs e)
		{
			// clone all elements to the clipboard
			ArrayList newList = new ArrayList(designer.GetSelectedElements());
			BoardClientUtils.SaveInClipboard(newList);
			// Cut is a copy into the clipboard followed by a regular delete, so it also goes on
			// the command stack.
			DeleteExecuted(target, e);
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// CanExcute determination of copy command
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void CopyCanExecute(object sender, CanExecuteRoutedEventArgs args)
		{
			args.CanExecute = designer.GetSelectedElements().Count > 0;
		}

		/// <summary>
		/// OnExecute determination of copy command
		/// </summary>
		/// <param name="target"></param>
		/// <param name="e"></param>
		public void CopyExecuted(object target, ExecutedRoutedEventArgs e)
		{
			// clone all elements to the clipboard
			ArrayList newList = new ArrayList(designer.GetSelectedElements());
			BoardClientUtils.SaveInClipboard(newList);
		}

		/// <summary>
		/// OnExecute determination of paste command
		/// </summary>
		/// <param name="target"></param>
		/// <param name="e"></param>
		public void PasteExecuted(object target, ExecutedRoutedEventArgs e)
		{
			e.Handled = true;
			SetPlaceHolderVisibility(placeHolder);
			PasteCtrl();
		}

		/// <summary>
		/// CanExcute determination of paste command
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private static void PasteCanExecute(object sender, CanExecuteRoutedEventArgs args)
		{
			// Paste is always enabled; PasteCtrl decides what the clipboard holds.
			args.CanExecute = true;
		}

		/// <summary>
		/// We contain the control and remove it from our control list
		/// </summary>
		/// <param name="ctrl"></param>
		public override void RemoveControl(UIElement ctrl)
		{
			((BoardToolboxControl)ctrl).OnDelete();
			// remove the control from our list
			designer.Children.Remove(ctrl);
			// dispose of the control ourselfs (because we control it)
			((BoardToolboxControl)ctrl).Dispose();
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// We contain the control and add it to our control list
		/// </summary>
		/// <param name="ctrl"></param>
		public override void AddControl(FrameworkElement ctrl)
		{
			if (ctrl is BoardBaseControl)
				((BoardBaseControl)ctrl).OwnerScreen = this.OwnerScreen;
			// add the control to the list
			designer.Children.Add(ctrl);
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// Adds an element to the control list
		/// We overload this function to start using canvas properties to hold coordinates
		/// We also create a baseDesignerZindex property to hold the z index
		/// </summary>
		/// <param name="element"></param>
		/// <param name="dropPosition"></param>
		protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
		{
			// we need to check that an existing element is not already in this position to avoid overriding display.
            foreach (FrameworkElement ctrl in GetControlList())
            {
                // Each child hit by the drop point shifts the point by 50,50; the shift is checked
                // against the remaining children only, in collection order.
                if ((InkCanvas.GetLeft(ctrl) <= dropPosition.X) && (InkCanvas.GetLeft(ctrl) + ctrl.ActualWidth >= dropPosition.X) && 
                    (InkCanvas.GetTop(ctrl) <= dropPosition.Y) && (InkCanvas.GetTop(ctrl) + ctrl.ActualHeight >= dropPosition.Y))
                {
                    dropPosition.Y += 50;
                    dropPosition.X += 50;
                }
            }

            InkCanvas.SetTop(element, dropPosition.Y);
            InkCanvas.SetLeft(element, dropPosition.X);

            designer.Children.Add(element);
            SetPlaceHolderVisibility(placeHolder);
            AddRemoveFromContainerButton(element);
            if (element is BoardToolboxControl)
                AddZIndexFunctions((BoardToolboxControl)element);
		}

		/// <summary>
		/// Returns the control list, and converts control list to canvas.Children
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		#region New containers
        public BoardControlCollection ControlList
        {
            // Builds a new snapshot on every call, so changes to the returned collection do not
            // affect the canvas.
            get
            {
                BoardControlCollection bcc = new BoardControlCollection();
                if (designer != null)
                {
                    foreach (FrameworkElement element in designer.Children)
                    {
                        bcc.Add(element);
                    }
                }
                return bcc;
            }
        }
		#endregion


		/// <summary>
		/// Return to default methodology
		/// </summary>
		/// <param name="element"></param>
		public override void ControlDropped(FrameworkElement element)
		{
			base.ControlDropped(element);
			// Elements without an explicit size get 200 by 100, because the canvas gives no size
			// to unsized children.
			if (double.IsNaN(element.Width))
				element.Width = 200;
			if (double.IsNaN(element.Height))
				element.Height = 100;
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// Unselects all elements (returns all elements to design mode)
		/// </summary>
		public void UnselectAll()
		{
			if(BoardContext.Current.IsDesignMode)
			designer.Select(null, null);
		}

		/// <summary>
		/// Return designer casted as InkCanvas but actually returns serializeable canvas
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlIgnore]
		InkCanvas designer
		{
			get
			{
				// After the first SerializableCanvas access the content is a
				// SerializableInkCanvas; before that it is the plain InkCanvas from the XAML.
				SerializableInkCanvas canvas = sv.Content as SerializableInkCanvas;
				if (canvas != null)
					return canvas;
				else
					return sv.Content as InkCanvas;
			}
		}

		/// <summary>
		/// Returns the Content of the designer, initially returns the designer but afterwards will return a serializeable ink canvas
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SerializableInkCanvas SerializableCanvas
		{
			get
			{
				// The first read swaps the XAML InkCanvas for a SerializableInkCanvas, moving its
				// children and command bindings, so that the canvas content can be serialized.
				InkCanvas canvas = designer;
				SerializableInkCanvas newCanvas = canvas as SerializableInkCanvas;
				if (newCanvas == null)
				{
					newCanvas = new SerializableInkCanvas
					{
						// copy all canvas properties to the serializing canvas.
						MinHeight = canvas.MinHeight,
						MinWidth = canvas.MinWidth,
						EditingMode = canvas.EditingMode,
						Background = canvas.Background,
						AllowDrop = canvas.AllowDrop,
						Focusable = false
					};

					#region insert commandbindings


					newCanvas.CommandBindings.Clear();

					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, UndoExecuted, UndoCanExecute));
					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, RedoExecuted, RedoCanExecute));
					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, DeleteExecuted, DeleteCanExecute));
					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, PasteExecuted, PasteCanExecute));
					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CopyExecuted, CopyCanExecute));
					newCanvas.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CutExecuted, CutCanExecute));

					#endregion

					#region move children
					// move all children, we must go back because a remove will advance the counter and leave children undeleted.
					for (int i = canvas.Children.Count - 1; i >= 0; i--)
					{
						UIElement child = canvas.Children[i];
						canvas.Children.RemoveAt(i);
						newCanvas.Children.Insert(0, child);
					}
					#endregion

					#region bind to design mode
					var designModeBinding = new Binding("IsDesignMode") { Source = BoardContext.Current };
					newCanvas.SetBinding(FocusableProperty, designModeBinding);
					#endregion

					#region set as content
					sv.Content = newCanvas;
					#endregion
				}
				// Focusable is forced to false after the binding is set, which replaces the bound
				// value with a local one.
				newCanvas.Focusable = false;
				return newCanvas;
			}
			set
			{
				if (value != null)
				{
					var designModeBinding = new Binding("IsDesignMode") { Source = BoardContext.Current };
					value.SetBinding(FocusableProperty, designModeBinding);
					value.Focusable = false;
				}
				sv.Content = value;
				NotifyPropertyChanged("SerializableCanvas");
			}
		}

		/// <summary>
		/// Check design mode
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BoardCoordinatesDesignerDesignModePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsDesignMode")
			{
				CheckDesignMode();
			}
		}

		/// <summary>
		/// Check design mode
		/// </summary>
		private void CheckDesignMode()
		{
			// Only design mode allows selecting and moving children; otherwise the canvas ignores
			// input.
			designer.EditingMode = BoardContext.Current.IsDesignMode ? InkCanvasEditingMode.Select : InkCanvasEditingMode.None;
		}

		/// <summary>
		/// dispose of all elements
		/// </summary>
		public override void Dispose()
		{
            if (designer != null)
            {
                designer.CommandBindings.Clear();
            }
			SizeChanged -= BoardCoordinatesContainerControl_SizeChanged;

			// for memory cleaning all screens that are created need to be un-subscribed
			BoardContext.Current.PropertyChanged -= BoardCoordinatesDesignerDesignModePropertyChanged;

            if (designer != null)
            {
                // Children are disposed before Clear because the panel owns them.
                foreach (IDisposable child in designer.Children.OfType<IDisposable>())
                {
                    child.Dispose();
                }
                designer.Children.Clear();
            }
            Content = null;
			base.Dispose();
		}

		/// <summary>
		/// Do nothing because the coordinate container resizes by design
		/// </summary>
		/// <param name="element"></param>
		protected override void ResizeDroppedControl(FrameworkElement element)
		{
		}

		/// <summary>
		/// Return the control list
		/// </summary>
		/// <returns></returns>
		public override IList GetControlList()
		{
			if (designer != null)
				return designer.Children;
			else
				return (new UIElementCollection(this, null));
		}

		/// <summary>
		/// Returns the inner control
		/// </summary>
		/// <returns></returns>
		public IBoardToolboxControl GetInnerControl()
		{
			Collection<UIElement> selected = GetSelectedElements();
			// Returns something only when exactly one element is selected.
			if (selected.Count == 1)
			{
				FrameworkElement element = GetUserDroppedObject((FrameworkElement)selected[0]);
				if (element is IBoardGenericWrapperControl)
					return ((IBoardGenericWrapperControl)element).GetInnerControl();
				else
					return (BoardToolboxControl)element;
			}
			return null;
		}

		/// <summary>
		/// Returns all selected elements (UIElements - WPF) as a collection
		/// </summary>
		/// <returns></returns>
		public Collection<UIElement> GetSelectedElements()
		{
			Collection<UIElement> selectedElements = new Collection<UIElement>();
			if (designer != null)
			{
				foreach (UIElement element in designer.GetSelectedElements())
					selectedElements.Add(element);
			}
			return selectedElements;
		}

		/// <summary>
		/// DO NOT serialize content property since content is displaying the serializable canvas (which we want to serialize).
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		protected override bool ShouldSerializeProperty(DependencyProperty dp)
		{
			// Content displays the serializable canvas, which is serialized through
			// SerializableCanvas instead, so skipping it avoids writing the children twice.
			if (dp.Name == "Content")
				return false;
			return base.ShouldSerializeProperty(dp);
		}

		/// <summary>
		/// DO NOT serialize content since content is displaying the serializable canvas (which we want to serialize).
		/// </summary>
		/// <returns></returns>
		public override bool ShouldSerializeContent()
		{
			return false;
		}

		/// <summary>
		/// Reference to this object's user friendly name
		/// </summary>
		public override string GetObjectFriendlyName
		{
			get
			{
				return Localize.Me("Panel Container");
			}
		}

		/// <summary>
		/// Returns if the coordinate container is printed as single object
		/// </summary>
		public bool GetWYSIWYGPrinting()
		{
			return BoardPanelContainerConfigurationProperties.PrintAsSingleObject;
		}

		public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters,
			ServerFilters serverfilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
		{
			var transformToolboxControl = new TransitCanvas(this, masterObjectGuid);
			transformToolboxControl.ControlList = new List<TransitToolboxControl>();

			foreach (FrameworkElement element in ControlList)
			{
				if (element is ISilverlightControlProvider)
					((ISilverlightControlProvider)element).AddSilverlightControl(transformToolboxControl.ControlList, clientFilters, serverfilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, screen);
			}

			//execute layout if applicable and add the control to the list;
			ExecuteLayoutAndAddSilverlightControl(transformToolboxControl, targetList, layoutResults, ExecuteLayoutCallback);
			return transformToolboxControl;
		}

	}
}
