/*
 * Expander-style container that wraps each child in a Grid, with the user's control as the Grid's
 * first child. Configuration properties are coerced to TabControlConfigurationProperties. The
 * ribbon and window configurator lists are built once, with a TabControlConfiguratior in front of
 * the base entries and the first BackgroundConfigurator removed. Placeholder visibility is
 * refreshed on first load, on resize and, through the base class, on list changes. For printing,
 * each item of ctrContainer is selected in turn so its control can prepare its content.
 */
using System;
namespace BoardToolbox.Controls
{
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using BoardBaseClasses;
	using BoardClientLibrary;
	using BoardSharedStructures;
	using BoardUtilities;
	using BoardUtilities.Globalization;
	using ActiproSoftware.Windows.Controls.Ribbon.Controls;
	using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
	using MessageBox = ActiproSoftware.Windows.Controls.Ribbon.MessageBox;

	/// <summary>
	/// Interaction logic for BoardExpanderContainer.xaml
	/// </summary>
	public partial class BoardExpanderContainer : BoardReorderContainerControl, IBoardInitializeForPrinting, IBoardGenericWrapperControl
	{
		private BoardConfigurationControlCollection _ribbonConfigurationControls;
		private BoardConfigurationControlCollection _windowConfigurationControls;

		public BoardExpanderContainer()
		{
			ConfigurationProperties = new TabControlConfigurationProperties();
			InitializeComponent();
			Loaded += BoardTabControl_Loaded;
			SizeChanged += BoardTabControl_SizeChanged;
			ControlList.CollectionChanged += ControlList_CollectionChanged;
		}

		public override void Accept(IBoardToolboxVisitor visitor)
		{
			visitor.Visit(this);
		}

		private void BoardTabControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			SetPlaceHolderVisibility(placeHolder);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabControlConfigurationProperties BoardExpanderContainerConfigurationProperties
		{
			get
			{
				// The setter converts any other non-null type, so this cast holds; a null value
				// comes back as null.
				return (TabControlConfigurationProperties)ConfigurationProperties;
			}
			set
			{
				ConfigurationProperties = value;
				NotifyPropertyChanged("BoardExpanderContainerConfigurationProperties");
			}
		}

		public override ControlConfigurationProperties ConfigurationProperties
		{
			get
			{
				return base.ConfigurationProperties;
			}
			set
			{
				// A non-null value of another properties type is shallow-copied by
				// Utils.ShallowCloneToAnotherObject into a new TabControlConfigurationProperties;
				// null passes through unchanged.
				if (!(value is TabControlConfigurationProperties) && value != null)
				{
					var formattedValue = new TabControlConfigurationProperties();
					Utils.ShallowCloneToAnotherObject(value, formattedValue);
					value = formattedValue;
				}

				base.ConfigurationProperties = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection RibbonConfigurationControls
		{
			get
			{
				// Built on first read and cached, so later changes to the base list are not picked
				// up.
				if (_ribbonConfigurationControls == null)
				{
					_ribbonConfigurationControls = new BoardConfigurationControlCollection();

					_ribbonConfigurationControls.Add(new TabControlConfiguratior());
					_ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
					SetConfigurationControls(_ribbonConfigurationControls);
				}

				return _ribbonConfigurationControls;
			}
		}

		/// <summary>
		/// Retrieve the control of the currently selected item
		/// </summary>
		public IBoardToolboxControl GetInnerControl()
		{
			if (ctrContainer != null && ctrContainer.SelectedItem != null)
			{
				// The selected item is the Grid wrapper. Unwrapping it gives the user's control,
				// and a generic wrapper is asked for its own inner control in turn.
				var obj = GetUserDroppedObject((FrameworkElement)ctrContainer.SelectedItem);

				if (obj is IBoardGenericWrapperControl)
				{
					return (obj as IBoardGenericWrapperControl).GetInnerControl();
				}

				// Any other object must be a BoardToolboxControl or null, or this cast throws.
				return (BoardToolboxControl)obj;
			}

			return null;
		}

		private void SetConfigurationControls(BoardConfigurationControlCollection list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				// Only the first BackgroundConfigurator is removed; the loop stops there.
				if (list[i] is BackgroundConfigurator)
				{
					list.RemoveAt(i);
					break;
				}
			}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection WindowConfigurationControls
		{
			get
			{
				if (_windowConfigurationControls == null)
				{
					_windowConfigurationControls = new BoardConfigurationControlCollection();

					_windowConfigurationControls.Add(new TabControlConfiguratior());
					_windowConfigurationControls.AddRange(base.WindowConfigurationControls);
					SetConfigurationControls(_windowConfigurationControls);
				}

				return _windowConfigurationControls;
			}
		}

		#region Public Methods
		/// <summary>
		/// Remove the specified Control from the ControlsList
		/// </summary>
		public override void RemoveControl(UIElement ctrl)
		{
			FrameworkElement element = null;
			foreach (FrameworkElement control in ControlList)
			{
				if (GetUserDroppedObject(control) == ctrl)
				{
					element = control;
					// Unlike the base version, this stops at the first match, removes nothing when
					// no wrapper matches, and queues no command.
					break;
				}
			}

			if (element != null)
			{
				ControlList.Remove(element);
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Event Handler for the Loaded event of this container
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BoardTabControl_Loaded(object sender, RoutedEventArgs e)
		{
			Loaded -= BoardTabControl_Loaded;
			SetPlaceHolderVisibility(placeHolder);
		}

		/// <summary>
		/// Returns the place holder
		/// </summary>
		/// <returns></returns>
		protected override FrameworkElement GetPlaceHolder()
		{
			return placeHolder;
		}
		#endregion

		public override void Dispose()
		{
			// Each item must be a Grid whose first child is a BoardToolboxControl. The base
			// Dispose then runs the shared cleanup.
			foreach (Grid item in ctrContainer.Items)
			{
				if (item != null)
				{
					((BoardToolboxControl)item.Children[0]).Dispose();
				}
			}

			DataContext = null;
			SizeChanged -= BoardTabControl_SizeChanged;
			ControlList.CollectionChanged -= ControlList_CollectionChanged;
			Loaded -= BoardTabControl_Loaded;

			base.Dispose();
		}

		private void ControlList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		public override FrameworkElement GetUserDroppedObject(FrameworkElement element)
		{
			// Any non-null element must be a Grid; an empty Grid yields null.
			if (element == null || ((Grid)element).Children.Count == 0)
			{
				return null;
			}
			return (FrameworkElement)((Grid)element).Children[0];
		}

		protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
		{
			// Containers dropped onto this one are ignored, so containers do not nest here.
			if (element is BoardBaseContainerControl)
			{
				return;
			}

			Grid child = new Grid();
			// Each new control gets a height of 300 and an automatic width, and is wrapped in a
			// Grid to match what GetUserDroppedObject expects.
			element.Height = 300;
			element.Width = Double.NaN;
			child.Children.Add(element);
			ControlList.Add(child);
		}

		public override void InitializeContentForPrinting()
		{
			foreach (Grid item in ctrContainer.Items)
			{
				// Each item is selected, laid out and followed by BoardContext.DoEvents before its
				// control is asked to initialize for printing.
				ctrContainer.SelectedItem = item;
				ctrContainer.UpdateLayout();
				BoardContext.DoEvents();
				FrameworkElement obj = GetUserDroppedObject(item);
				if (obj is IBoardInitializeForPrinting)
				{
					((IBoardInitializeForPrinting)obj).InitializeContentForPrinting();
				}
			}
			if (ctrContainer.Items.Count > 0)
			{
				// Afterwards, selection returns to the first item.
				ctrContainer.SelectedIndex = 0;
			}
		}

		public override string GetObjectFriendlyName
		{
			get
			{
				return Localize.Me("Expander Container");
			}
		}
	}
}
