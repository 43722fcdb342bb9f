using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardSharedStructures;
using BoardUtilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Lists the commands that are linked to the PagerControl object in the ribbon.
	/// </summary>
	public class PagerControlCommands
	{
		/// <summary>
		/// Each command is created lazily on first access and then cached in its static field, so
		/// every binding and every configurator instance shares the same RibbonCommand object.
		/// </summary>
		private static RibbonCommand selectDb;
		private static RibbonCommand selectEntity;
		private static RibbonCommand previousElement;
		private static RibbonCommand nextElement;
		private static RibbonCommand noAll;
		private static RibbonCommand displayMode;
		private static RibbonCommand periodOption;
		private static RibbonCommand multiElement;
		private static RibbonCommand showCompleteList;
		private static RibbonCommand showNavigation;
		private static RibbonCommand showEntity;
		private static RibbonCommand showDatabase;
		private static RibbonCommand openElements;
		private static RibbonCommand clearElement;
		private static RibbonCommand configureTriggers;
		private static RibbonCommand autocomplete;

		/// <summary>
		/// Gets the ConfigureTriggers command
		/// </summary>
		public static RibbonCommand ConfigureTriggers
		{
			// The check-then-create is not locked; it relies on ribbon commands being requested
			// from the UI thread only.
			get
			{
				if (configureTriggers == null)
					configureTriggers = new RibbonCommand("ConfigureTriggers", typeof(Ribbon), Localize.Me("Set Trigger"), @"pack://application:,,,/BoardUILibrary;component/Images/HeaderImages/Execute.png", null);
				return configureTriggers;
			}
		}

		/// <summary>
		/// Gets the SelectDb command.
		/// </summary>
		public static RibbonCommand SelectDb
		{
			get
			{
				if (selectDb == null)
					selectDb = new RibbonCommand("SelectDb", typeof(Ribbon), Localize.Me("Database"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerDatabase.png", null);
				return selectDb;
			}
		}

		/// <summary>
		/// Gets the SelectEntity command.
		/// </summary>
		public static RibbonCommand SelectEntity
		{
			get
			{
				if (selectEntity == null)
					selectEntity = new RibbonCommand("SelectEntity", typeof(Ribbon), Localize.Me("Entity"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerEntity.png", null);
				return selectEntity;
			}
		}

		/// <summary>
		/// Gets the PreviousElement command.
		/// </summary>
		public static RibbonCommand PreviousElement
		{
			get
			{
				if (previousElement == null)
					previousElement = new RibbonCommand("PreviousElement", typeof(Ribbon), Localize.Me("Previous Element"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowLeft.png", @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/ArrowLeft.png", Localize.Me("Moves the selection to the previous element"));
				return previousElement;
			}
		}

		/// <summary>
		/// Gets the NextElement command.
		/// </summary>
		public static RibbonCommand NextElement
		{
			get
			{
				if (nextElement == null)
					nextElement = new RibbonCommand("NextElement", typeof(Ribbon), Localize.Me("Next Element"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/ArrowRight.png", Localize.Me("Moves the selection to the next element"));
				return nextElement;
			}
		}

		/// <summary>
		/// Gets the NoAll command.
		/// </summary>
		public static RibbonCommand NoAll
		{
			get
			{
				if (noAll == null)
					noAll = new RibbonCommand("NoAll", typeof(Ribbon), Localize.Me("No All"), null, null, Localize.Me("Forces a pager to have at least one element selected at any time"));
				return noAll;
			}
		}

		/// <summary>
		/// Gets the DisplayMode command.
		/// </summary>
		public static RibbonCommand DisplayMode
		{
			get
			{
				if (displayMode == null)
					displayMode = new RibbonCommand("DisplayMode", typeof(Ribbon), Localize.Me("Display"), null, null);
				return displayMode;
			}
		}

		/// <summary>
		/// Gets the PeriodOption command.
		/// </summary>
		public static RibbonCommand PeriodOption
		{
			get
			{
				if (periodOption == null)
					periodOption = new RibbonCommand("PeriodOption", typeof(Ribbon), Localize.Me("Period"), null, null);
				return periodOption;
			}
		}

		/// <summary>
		/// Gets the MultiElement command.
		/// </summary>
		public static RibbonCommand MultiElement
		{
			get
			{
				if (multiElement == null)
					multiElement = new RibbonCommand("MultiElement", typeof(Ribbon), Localize.Me("Multi Member"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerMultiMember.png", null, Localize.Me("Toggles between single-member mode and multi-members mode (where you can select several members at a time)."));
				return multiElement;
			}
		}

		/// <summary>
		/// Gets the ShowCompleteList command.
		/// </summary>
		public static RibbonCommand ShowCompleteList
		{
			get
			{
				if (showCompleteList == null)
					showCompleteList = new RibbonCommand("ShowCompleteList", typeof(Ribbon), Localize.Me("Show Complete List"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerMultiMember.png", null, Localize.Me("Shows all members in a list instead of a popup menu."));
				return showCompleteList;
			}
		}

		/// <summary>
		/// Gets the ShowNavigation command.
		/// </summary>
		public static RibbonCommand ShowNavigation
		{
			get
			{
				if (showNavigation == null)
					showNavigation = new RibbonCommand("ShowNavigation", typeof(Ribbon), Localize.Me("Show Navigation Controls"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerNavigationControls.png", null, Localize.Me("Shows the next/previous/clear buttons near the pager object"));
				return showNavigation;
			}
		}

		/// <summary>
		/// Gets the ShowEntity command.
		/// </summary>
		public static RibbonCommand ShowEntity
		{
			get
			{
				if (showEntity == null)
					showEntity = new RibbonCommand("ShowEntity", typeof(Ribbon), Localize.Me("Show Entity Name"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerEntityLabel.png", null, Localize.Me("Shows the name of the selected entity near the pager object"));
				return showEntity;
			}
		}

		/// <summary>
		/// Gets the ShowDatabase command.
		/// </summary>
		public static RibbonCommand ShowDatabase
		{
			get
			{
				if (showDatabase == null)
					showDatabase = new RibbonCommand("ShowDatabase", typeof(Ribbon), Localize.Me("Show Database Name"), @"pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerDatabaseLabel.png", null, Localize.Me("Shows the name of the selected database near the pager object"));
				return showDatabase;
			}
		}

		/// <summary>
		/// Gets the OpenElements command.
		/// </summary>
		public static RibbonCommand OpenElements
		{
			get
			{
				if (openElements == null)
					openElements = new RibbonCommand("OpenElements", typeof(Ribbon), Localize.Me("Select Member"), @"pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/lens.png", @"pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/lens.png", Localize.Me("Opens a window that allows you to search and select pager element"));
				return openElements;
			}
		}

		/// <summary>
		/// Gets the ClearElement command.
		/// </summary>
		public static RibbonCommand ClearElement
		{
			get
			{
				if (clearElement == null)
					clearElement = new RibbonCommand("ClearElement", typeof(Ribbon), Localize.Me("Clear Selection"), @"pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/clear_pager.png", @"pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/clear_pager.png", Localize.Me("Clears the pager's selection"));
				return clearElement;
			}
		}

		/// <summary>
		/// Gets the Autocomplete command.
		/// </summary>
		public static RibbonCommand Autocomplete =>
			autocomplete ?? (autocomplete = new RibbonCommand("Autocomplete", typeof(Ribbon), Localize.Me("Search"), null, null, Localize.Me("Provides suggestions while you type into the field")));
	}

	/// <summary>
	/// Implements a DataTemplateSelector: depending of the container (should be the control inherited from ComboBox), display the object with code, description or both
	/// </summary>
	public class ComboItemSelector : DataTemplateSelector
	{
		/// <summary>
		/// The default value is the first DisplayEnum member, so a selector declared without
		/// Display falls through to whatever that member maps to.
		/// </summary>
		private DisplayEnum _display;

		/// <summary>
		/// Gets or sets the Display
		/// </summary>
		public DisplayEnum Display
		{
			get { return _display; }
			set { _display = value; }
		}

		/// <summary>
		/// Select a template
		/// </summary>
		/// <param name="item">item template parameter</param>
		/// <param name="container">container</param>
		/// <returns>an ItemTemplate</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// FindResource needs a FrameworkElement to walk the resource tree; any other container
			// gets no template and the default item display is used.
			if (!(container is FrameworkElement))
				return null;

			FrameworkElement ic = container as FrameworkElement;
			// Any Display value not listed here returns null, which leaves WPF to render the item
			// with its default ToString display.
			switch (Display)
			{
				case DisplayEnum.DisplayDescInCombo:
					// FindResource throws if the key is not found in the container's resource
					// chain, so the named templates must be defined where the combo can reach
					// them.
					return ic.FindResource("DescTemplate") as DataTemplate;
				case DisplayEnum.DisplayDescAndCodeInCombo:
					return ic.FindResource("CodeDescTemplate") as DataTemplate;
				case DisplayEnum.DisplayCodeInCombo:
					return ic.FindResource("CodeTemplate") as DataTemplate;
			}

			return null;
		}
	}

	/// <summary>
	/// Implements an IValueConverter: convert the actual vertical offset to right before displaying the popup
	/// </summary>
	public class PopupOffsetConverter : IValueConverter
	{
		/// <summary>
		/// Convert the actual vertical offset to another one (-double + 15)
		/// </summary>
		/// <param name="value">the vertical offset double</param>
		/// <param name="targetType">targetType parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>the converted number</returns>
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A value that is not a double, such as UnsetValue during layout, yields offset 0
			// instead of throwing.
			if (!(value is double))
				return 0;

			// Mirrors the offset and moves it 15 units, e.g. a height of 40 gives -25, so the
			// popup opens above its anchor.
			return -((double)value) + 15;
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="value">value parameter</param>
		/// <param name="targetType">targetType parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>/</returns>
		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Implements an IMultiValueConverter for the Tooltip of the Combobox
	/// </summary>
	public class ElementsTooltipConverter : IMultiValueConverter
	{
		/// <summary>
		/// Generates the tooltip string
		/// </summary>
		/// <param name="value">value parameter (here an array of 4 objects: dependancyproperty of the combobox, elements of the combo, entity and rollup)</param>
		/// <param name="targetType">targetType parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>String</returns>
		public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Exactly four bound values are expected: the selected indexes, the available
			// elements, the entity and the rollup.
			if (value == null || value.Length != 4)
				return string.Empty;

			// The cast assumes the first value is a List<int>; any other non-null type throws
			// InvalidCastException here. An empty selection shows "-" in the tooltip rather than
			// an empty string.
			if (value[0] == null || value[0] == DependencyProperty.UnsetValue || ((List<int>)value[0]).Count == 0)
				return "-";

			// While bindings are still resolving these may be UnsetValue, so the tooltip stays
			// empty until all three are real objects.
			if (!(value[1] is ReadOnlyCollection<ElementToDisplay>) || !(value[2] is Entity) || !(value[3] is CodeDesc))
				return string.Empty;

			// The tooltip lists every selected element one per line; -1 is passed as the limit,
			// unlike the label which passes 3.
			return PagerControl.GetElementsString((List<int>)value[0], (ReadOnlyCollection<ElementToDisplay>)value[1], ((Entity)value[2]), ((CodeDesc)value[3]), "\r\n", -1);
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="value">value parameter</param>
		/// <param name="targetTypes">targetTypes parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>/</returns>
		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Implements an IMultiValueConverter for the Label of the button
	/// </summary>
	public class ElementsLabelConverter : IMultiValueConverter
	{
		/// <summary>
		/// Generates the label string
		/// </summary>
		/// <param name="value">value parameter (here an array of 4 objects: dependancyproperty of the combobox, elements of the combo, entity and rollup)</param>
		/// <param name="targetType">targetType parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>String</returns>
		public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null || value.Length != 4)
				return string.Empty;

			// Unlike the tooltip, the label shows nothing at all when no element is selected.
			if (value[0] == null || value[0] == DependencyProperty.UnsetValue || ((List<int>)value[0]).Count == 0)
				return string.Empty;

			if (!(value[1] is ReadOnlyCollection<ElementToDisplay>) || !(value[2] is Entity) || !(value[3] is CodeDesc))
				return string.Empty;

			// The button label joins the selected elements with "; " and passes 3 as the limit,
			// keeping it short compared with the full tooltip.
			return PagerControl.GetElementsString((List<int>)value[0], (ReadOnlyCollection<ElementToDisplay>)value[1], ((Entity)value[2]), ((CodeDesc)value[3]), "; ", 3);
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="value">value parameter</param>
		/// <param name="targetTypes">targetTypes parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>/</returns>
		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}

	/// <summary>
	/// Implements an IMultiValueConverter that shows the ComboBox only when both flags are false and the selected entity is cached
	/// </summary>
	public class ComboVisibilityConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converts the values into a Visibility
		/// </summary>
		/// <param name="values">values[0] is a bool (isDbEnabled), values[1] is a bool (isEntityEnabled), values[2] is the selected entity</param>
		/// <param name="targetType">targetType parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>Visibility</returns>
		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A missing or non-bool flag hides the combo, so a half-resolved binding never shows
			// it.
			if (values == null || values.Length < 3 ||
				values[0] == null || !(values[0] is bool) ||
				values[1] == null || !(values[1] is bool))
				return Visibility.Collapsed;

			// A non-cached entity has no element list to fill the combo, so it stays hidden
			// whatever the flags say; a null or non-Entity third value skips this test.
			if (values[2] != null && values[2] is Entity && !((Entity)values[2]).Caching)
				return Visibility.Collapsed;

			// The combo is visible only when neither the database nor the entity combo is enabled.
			if (!(bool)values[0] && !(bool)values[1])
				return Visibility.Visible;

			return Visibility.Collapsed;
		}

		/// <summary>
		/// Not supported
		/// </summary>
		/// <param name="value">value parameter</param>
		/// <param name="targetTypes">targetTypes parameter</param>
		/// <param name="parameter">parameter parameter</param>
		/// <param name="culture">culture parameter</param>
		/// <returns>/</returns>
		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
