/*
 * Code-behind for a ribbon configuration control, whose constructor does nothing beyond building
 * the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using Microsoft.Win32;
using RightImage = System.Drawing;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for LayoutConfigurator.xaml
	/// </summary>
	public partial class LayoutConfigurator : BoardRibbonConfigurationControl
	{
		public LayoutConfigurator()
		{
			// InitializeComponent builds the XAML-declared elements, so they exist only after this
			// call.
			InitializeComponent();
		}
	}
}
