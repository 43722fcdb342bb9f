using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using System.Windows;
using System.Windows.Input;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for ChartAxesConfiguration.xaml
	/// </summary>
	public partial class ChartAxesConfiguration : ChartConfigurationControl
	{
		#region Initialization

		/// <summary>
		/// The XAML binds eighteen commands to the handlers below by method name, so renaming a
		/// handler breaks the binding when the page loads.
		/// </summary>
		public ChartAxesConfiguration()
		{
			InitializeComponent();
		}

		#endregion

		#region Runtime member access

		#region Chart Axis

		#region X Axis

		/// <summary>
		/// Toggle X Axis Major Grid Line State
		/// </summary>
		public void ChartAxisXToggleMajorGridCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Each CanExecute and Execute pair must use the same property name string. A typo
			// would not fail at compile time; the command would just act on a property that does
			// not exist.
			ConfigurationControlUtilities.ManageCanExecute("IsMajorGridLineAxisXVisible", this, e);
		}

		/// <summary>
		/// Toggle X Axis Major Grid Line State
		/// </summary>
		public void ChartAxisXToggleMajorGridCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// ChartManageExecute writes the value carried by the command to the named property on
			// every reference object.
			ChartManageExecute("IsMajorGridLineAxisXVisible", this, e);
		}

		/// <summary>
		/// Set X Axis Line Background Color
		/// </summary>
		public void ChartAxisXLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("LineAxisXColor", this, e);
		}

		/// <summary>
		/// Set X Axis Line Background Color
		/// </summary>
		public void ChartAxisXLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("LineAxisXColor", this, e);
		}

		/// <summary>
		/// Set X Axis Line Background Color default
		/// </summary>
		public void ChartAxisXLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The reset needs at least one reference object and is offered only in design mode,
			// unlike the set-colour command, whose availability ManageCanExecute decides. The
			// other reset handlers below share this rule.
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set X Axis Line Background Color default
		/// </summary>
		public void ChartAxisXLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Chart refresh is turned off while the value is cleared on every reference object, so
			// the chart is not redrawn once per object, and it is turned back on afterwards. If
			// SetCommonValue throws, refresh is never turned back on.
			SetChartRefreshEnabled(false);
			// Writing null instead of a colour clears the override, so the axis line falls back to
			// its default colour.
			ConfigurationControlUtilities.SetCommonValue("LineAxisXColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set X Axis Major Grid
		/// </summary>
		public void ChartAxisXMajorGridBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("MajorGridLineAxisXColor", this, e);
		}

		/// <summary>
		/// Set X Axis Major Grid
		/// </summary>
		public void ChartAxisXMajorGridBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("MajorGridLineAxisXColor", this, e);
		}

		/// <summary>
		/// Set X Axis Major Grid color default
		/// </summary>
		public void ChartAxisXMajorGridDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set X Axis Major Grid color default
		/// </summary>
		public void ChartAxisXMajorGridDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			SetChartRefreshEnabled(false);
			// Same pattern as the line reset: refresh is paused, null clears the grid colour on
			// every reference object, then refresh resumes.
			ConfigurationControlUtilities.SetCommonValue("MajorGridLineAxisXColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set X Axis Angle
		/// </summary>
		public void ChartAxisXAngleCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The property name here matches the x:Name of the angle text box in the XAML.
			ConfigurationControlUtilities.ManageCanExecute("ChartAxisXAngle", this, e);
		}

		/// <summary>
		/// Set X Axis Angle
		/// </summary>
		public void ChartAxisXAngleCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("ChartAxisXAngle", this, e);
		}

		#endregion // X Axis

		#region Y Axis

		/// <summary>
		/// Toggle Y Axis Major Grid Line State
		/// </summary>
		public void ChartAxisYToggleMajorGridCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("IsMajorGridLineAxisYVisible", this, e);
		}

		/// <summary>
		/// Toggle Y Axis Major Grid Line State
		/// </summary>
		public void ChartAxisYToggleMajorGridCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("IsMajorGridLineAxisYVisible", this, e);
		}

		/// <summary>
		/// Set Y Axis Line Background value
		/// </summary>
		public void ChartAxisYLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("LineAxisYColor", this, e);
		}

		/// <summary>
		/// Set Y Axis Line Background value
		/// </summary>
		public void ChartAxisYLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("LineAxisYColor", this, e);
		}

		/// <summary>
		/// Set Y Axis Line Background color default value
		/// </summary>
		public void ChartAxisYLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set Y Axis Line Background color default value
		/// </summary>
		public void ChartAxisYLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			SetChartRefreshEnabled(false);
			// Refresh is paused around the reset so the chart redraws once, after all reference
			// objects have been updated.
			ConfigurationControlUtilities.SetCommonValue("LineAxisYColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set Y Axis Major Grid color
		/// </summary>
		public void ChartAxisYMajorGridBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("MajorGridLineAxisYColor", this, e);
		}

		/// <summary>
		/// Set Y Axis Major Grid color
		/// </summary>
		public void ChartAxisYMajorGridBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("MajorGridLineAxisYColor", this, e);
		}

		/// <summary>
		/// Set Y Axis Major Grid default color
		/// </summary>
		public void ChartAxisYMajorGridDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set Y Axis Major Grid default color
		/// </summary>
		public void ChartAxisYMajorGridDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			SetChartRefreshEnabled(false);
			// Null resets the Y axis major grid colour to its default. Refresh is off only for the
			// duration of the write.
			ConfigurationControlUtilities.SetCommonValue("MajorGridLineAxisYColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set Y Axis Angle
		/// </summary>
		public void ChartAxisYAngleCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("ChartAxisYAngle", this, e);
		}

		/// <summary>
		/// Set Y Axis Angle
		/// </summary>
		public void ChartAxisYAngleCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("ChartAxisYAngle", this, e);
		}

		#endregion Y Axis

		#endregion

		#region Secondary Chart Axis

		#region Secondary Y Axis

		/// <summary>
		/// Toggle Secondary Y Axis Major Grid Line State
		/// </summary>
		public void ChartSecondaryAxisYToggleMajorGridCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The secondary axis uses names with the "SecondaryAxisY" prefix, not the "AxisY"
			// suffix used by the primary axes. Copying a primary handler without renaming the
			// property would target the wrong member.
			ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYIsMajorGridLineVisible", this, e);
		}

		/// <summary>
		/// Toggle Secondary Y Axis Major Grid Line State
		/// </summary>
		public void ChartSecondaryAxisYToggleMajorGridCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("SecondaryAxisYIsMajorGridLineVisible", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Line Background Color
		/// </summary>
		public void ChartSecondaryAxisYLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYLineColor", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Line Background Color
		/// </summary>
		public void ChartSecondaryAxisYLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("SecondaryAxisYLineColor", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Line Background Color default
		/// </summary>
		public void ChartSecondaryAxisYLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set Secondary Y Axis Line Background Color default
		/// </summary>
		public void ChartSecondaryAxisYLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			SetChartRefreshEnabled(false);
			// Same reset sequence as on the primary axes: refresh off, clear to null, refresh on.
			ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYLineColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set Secondary Y Axis Major Grid
		/// </summary>
		public void ChartSecondaryAxisYMajorGridBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYMajorGridLineColor", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Major Grid
		/// </summary>
		public void ChartSecondaryAxisYMajorGridBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("SecondaryAxisYMajorGridLineColor", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Major Grid color default
		/// </summary>
		public void ChartSecondaryAxisYMajorGridDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = ((ReferenceObjs.Count > 0) && (BoardBaseClasses.BoardContext.Current.IsDesignMode));
		}

		/// <summary>
		/// Set Secondary Y Axis Major Grid color default
		/// </summary>
		public void ChartSecondaryAxisYMajorGridDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			SetChartRefreshEnabled(false);
			// Null clears the secondary axis major grid colour, so the chart's default grid colour
			// is used again.
			ConfigurationControlUtilities.SetCommonValue("SecondaryAxisYMajorGridLineColor", null, this);
			SetChartRefreshEnabled(true);
		}

		/// <summary>
		/// Set Secondary Y Axis Angle
		/// </summary>
		public void ChartSecondaryAxisYAngleCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYAngle", this, e);
		}

		/// <summary>
		/// Set Secondary Y Axis Angle
		/// </summary>
		public void ChartSecondaryAxisYAngleCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ChartManageExecute("SecondaryAxisYAngle", this, e);
		}

		#endregion Secondary Y Axis

		#endregion

		#endregion
	}
}
