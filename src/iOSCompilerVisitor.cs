/*
 * Checks one designer screen for problems on the iPad/iOS target and returns them as a list of
 * CompilerError entries, each with a severity and sometimes an action that repairs the setting.
 * CompileScreen creates a new _errors list and runs the screen-wide checks: mapping plus the
 * layout-execution check, the lock-size option, oversized cached images and the tile layout. It
 * then calls the inherited VisitScreen. The Visit overrides append to the same _errors list. Their
 * shared helpers run in a chain (data view, drillable, layout, base control), so generic findings
 * for a control come before its type-specific ones.
 */
#region File Imports

#region Framework Imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using BoardUtilities.Globalization;
using Infragistics.Windows.Chart;
using DravaBex.Controls;

#endregion

#endregion

namespace BoardToolbox
{
	/// <summary>
	/// Visitor that only collects findings; apart from fix actions the user may run later, none of
	/// its checks change the screen or the controls.
	/// </summary>
	public class iOSCompilerVisitor : AbstractiOSVisitor
	{
		#region Constructor

		/// <summary>
		/// The screen goes to the base visitor, which exposes it as _screen; the capsule gives the
		/// paths, media metadata and tile configuration used by CompileScreen.
		/// </summary>
		public iOSCompilerVisitor(Capsule cps, Screen screen)
			: base(screen)
		{
			_cps = cps;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Row limit used by VisitDataView: a master data view whose table has more rows than this
		/// gets the offline warning, so 51 rows warns and 50 does not.
		/// </summary>
		public const int MAXOFFLINEMASTERROWS = 50;
		/// <summary>
		/// Shared by every Visit method. It is assigned only in CompileScreen, so that method must
		/// run before any Visit override adds to it.
		/// </summary>
		private List<CompilerError> _errors;
		private readonly Capsule _cps;

		/// <summary>
		/// Each call starts a new list, so findings never carry over between runs. Images are
		/// flagged only when their cached file exists and exceeds 1024 × 1024 bytes. The size is
		/// printed in MB with two decimals, e.g. 3,145,728 bytes shows as "3.00".
		/// </summary>
		public List<CompilerError> CompileScreen()
		{
			_errors = new List<CompilerError>();

			// Throwaway container that the mapper fills; it exists only so the layout-execution
			// check below has something to inspect.
			var page = new iOSScreenItem
			{
				Screen = new iOSScreen()
			};
			// The callback passed to the mapper does nothing; only the mapped page is used.
			new iOSMapperVisitor(_cps.Path, _screen, (HostDescription, s, arg3, arg4) => { }).MapScreenItem(page);

			// A false first item means the layout can't run directly; the Guid then names the
			// control responsible, which is looked up by ID among the designer's children.
			Tuple<bool, Guid> result = new iOSCanExecuteLayoutVisitor(page).Visit();
			if (!result.Item1)
			{
				var c = this._screen.PageDesigner.AllChildren.OfType<BoardToolboxControl >().FirstOrDefault(x => x.ID == result.Item2);
				// If no designer control matches the Guid, no warning is added.
				if (c != null)
				{
					_errors.Add(new CompilerError(c, CompilerErrorType.Warning, false, string.Format(Localize.Me("The control {0}will force the screen to be executed on a web worker, this will slow down the screen rendering."), iOSCompiler.GetControlNameForCompiler(c))));
				}
			}

			// Info with a fix that switches the screen back to UseScreenDimensions, the one
			// strategy that raises no message.
			if (_screen.AspectRatioStrategy != AdjustRatioStrategy.UseScreenDimensions)
			{
				_errors.Add(new CompilerError(null, CompilerErrorType.Info, false, Localize.Me("The 'Lock Size' option is currently disabled on the screen."), () => _screen.AspectRatioStrategy = AdjustRatioStrategy.UseScreenDimensions));
			}

			// Resources larger than 1 Meg.
			_errors.AddRange(_cps.MediaMetaData.Keys.Cast<Guid>()
				.Select(imageID => new
				{
					imageID,
					fi = new FileInfo(BoardBitmapImage.GetImageCachePath(imageID))
				})
				.Where(t => t.fi.Exists && t.fi.Length > 1024 * 1024)
				.Select(t => new CompilerError(null, CompilerErrorType.Warning, false, string.Format(Localize.Me("The image '{0}' is larger than 1 MB ({1} MB)."), _cps.MediaMetaData[t.imageID].FileName, ((double)(t.fi.Length) / 1024 / 1024).ToString("N2")))));

			// Tile configuration is looked up by the screen's Guid; the checks below run only when
			// iOSUtils judges it executable.
			var layout = _cps.ScreenTilesConfiguration.GetConfiguration(_screen.Guid);

			if (iOSUtils.HasExecutableLayout(layout))
			{
				if (string.IsNullOrEmpty(layout.Layout.CoreLayout.Title))
				{
					_errors.Add(new CompilerError(null, CompilerErrorType.Info, false, Localize.Me("The tile layout should have a title.")));
				}

				// The processing callback does nothing and the response comes from the shared
				// cache; only the number of resulting rows is used. For example, 16 rows warns and
				// 15 does not.
				var resultList = iOSUtils.ProcessTileLayout((hd, cpsPath, scrId, destFolder) => { }, _cps.Path, layout.Layout, TileLayoutsResponseCache.Current.GetResponse(layout.Layout, _cps.Path, _screen.Guid, _screen.ScreenName));
				if (resultList.Count > 15)
				{
					_errors.Add(new CompilerError(null, CompilerErrorType.Warning, false, string.Format(Localize.Me("The tile layout has {0} rows, consider using a smaller one to improve the performance."), resultList.Count)));
				}
			}

			// Control checks run last, so control findings follow the screen-level ones in the
			// returned list.
			VisitScreen();
			return _errors;
		}

		#region Visiting Controls

		/// <summary>
		/// A NaN width or height means 'Auto'; the fix writes the control's current rendered size
		/// into the configuration. Overflow is tested only against a positive layer size, and width
		/// is tested before height with else-if, so a control gets at most one scroll message.
		/// Example: left 900 plus width 200 gives 1100, which is above a 1024 layer width, so the
		/// message is raised.
		/// </summary>
		private void VisitBoardToolboxControl(BoardToolboxControl control)
		{
			if (Double.IsNaN(control.ConfigurationProperties.Width) || Double.IsNaN(control.ConfigurationProperties.Height))
			{
				_errors.Add(new CompilerError(control, CompilerErrorType.Info, false, string.Format(Localize.Me("The control {0}with 'Auto' width or height will not be displayed on iPad."), iOSCompiler.GetControlNameForCompiler(control)), () =>
				{
					control.ConfigurationProperties.Width = control.ActualWidth;
					control.ConfigurationProperties.Height = control.ActualHeight;
				}));
			}
			// With an 'Auto' (NaN) width the sum is NaN and the comparison is false, so no scroll
			// message follows from the width.
			if (_screen.ScreenWidthLayer > 0 && InkCanvas.GetLeft(control) + control.ConfigurationProperties.Width > _screen.ScreenWidthLayer)
			{
				_errors.Add(new CompilerError(control, CompilerErrorType.Info, false, string.Format(Localize.Me("The control {0}will force the screen to scroll."), iOSCompiler.GetControlNameForCompiler(control))));
			}
			else if (_screen.ScreenHeightLayer > 0 && InkCanvas.GetTop(control) + control.ConfigurationProperties.Height > _screen.ScreenHeightLayer)
			{
				_errors.Add(new CompilerError(control, CompilerErrorType.Info, false, string.Format(Localize.Me("The control {0}will force the screen to scroll."), iOSCompiler.GetControlNameForCompiler(control))));
			}
		}

		/// <summary>
		/// Runs the base control checks first. The master check applies only when the control is a
		/// master and has a layout; one block with AllowChanges is enough to report it.
		/// </summary>
		private void VisitBoardToolboxControlWithLayout(BoardToolboxControlWithLayout control)
		{
			VisitBoardToolboxControl(control);
			if (control.IsMasterLayout && control.Layout != null)
			{
				// Check if the layout allows data entry.
				if (control.Layout.CoreLayout.Blocks.Any(b => b.Value.AllowChanges))
				{
					_errors.Add(new CompilerError(control, CompilerErrorType.Error, false, string.Format(Localize.Me("The Master on control {0}will be ignored since it allows also DataEntry."), iOSCompiler.GetControlNameForCompiler(control))));
				}
			}
		}

		/// <summary>
		/// Adds the drill-down rule on top of the layout checks: a go-to-screen drill plus any
		/// editable block gives an Error. A master control with editable blocks can therefore get
		/// both the master and the drill-down messages.
		/// </summary>
		private void VisitDrillableControl(BoardToolboxControlWithLayout control)
		{
			VisitBoardToolboxControlWithLayout(control);
			// Control Drills
			// Control Linked to Screen
			if (iOSUtils.HasGoToScreenDrill(control))
			{
				if (control.Layout.CoreLayout.Blocks.Any(b => b.Value.AllowChanges))
				{
					_errors.Add(new CompilerError(control, CompilerErrorType.Error, false, string.Format(Localize.Me("The DrillDown on control {0}will be ignored since it allows also DataEntry."), iOSCompiler.GetControlNameForCompiler(control))));
				}
			}
		}

		/// <summary>
		/// The entity checks and the orientation check are independent, so one selector can get two
		/// findings. The size warning needs all three conditions: more than 100 items, caching on
		/// and the complete list shown.
		/// </summary>
		public override void Visit(SelectorControl selectorControl)
		{
			VisitBoardToolboxControl(selectorControl);
			SelectorControlConfigurationProperties selectorConfigurationProperties = selectorControl.SelectorConfigurationProperties;
			Entity selectedEntity = selectorConfigurationProperties.SelectedEntity;
			if (selectedEntity == null)
			{
				_errors.Add(new CompilerError(selectorControl, CompilerErrorType.Error, true,
					string.Format(Localize.Me("The Selector {0}must be configured on a valid Entity."), iOSCompiler.GetControlNameForCompiler(selectorControl))));
			}
			else if (selectedEntity.CoreEntity.ItemNumber > 100 && selectedEntity.Caching && selectorConfigurationProperties.ShowCompleteList)
			{
				_errors.Add(new CompilerError(selectorControl, CompilerErrorType.Warning, false,
					string.Format(Localize.Me("The Selector {0}may display more than 100 members, this will slow down the screen rendering."), iOSCompiler.GetControlNameForCompiler(selectorControl))));
			}

			// The fix turns off the complete list rather than changing the orientation.
			if (selectorConfigurationProperties.ShowCompleteList && selectorConfigurationProperties.Orientation == Orientation.Horizontal)
			{
				_errors.Add(new CompilerError(selectorControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Selector {0}can't be represented as an horizontal List."), iOSCompiler.GetControlNameForCompiler(selectorControl)),
					() => selectorConfigurationProperties.ShowCompleteList = false));
			}
		}

		/// <summary>
		/// Runs the drillable checks, then one independent test per chart property, so a single
		/// chart can collect many findings. Most come with a fix that changes only the property
		/// concerned.
		/// </summary>
		public override void Visit(ChartControl chartControl)
		{
			VisitDrillableControl(chartControl);
			ChartConfigurationProperties chartProperties = chartControl.ChartConfigurationProperties;

			// Control value bigger then 1024 px. 
			// http://stackoverflow.com/questions/17485772/chart-with-dataview-falls-data-from-chart-on-scrolling
			if (chartProperties.Width > 1024)
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, true, string.Format(Localize.Me("The Chart {0}can't be wider than 1024 pixels."), iOSCompiler.GetControlNameForCompiler(chartControl)),
					() => { chartProperties.Width = 1000; }));
			}

			// Empty or whitespace themes, "None" and "Default" pass; any other name is reported,
			// and the fix resets it to "Default".
			if (!string.IsNullOrWhiteSpace(chartProperties.ChartTheme) && chartProperties.ChartTheme != "None" && chartProperties.ChartTheme != "Default")
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Chart {0}uses an unsupported Theme."), iOSCompiler.GetControlNameForCompiler(chartControl)),
					() => { chartProperties.ChartTheme = "Default"; }));
			}

			// Checked only when auto range is off, because the manual limits are used only then.
			// The fix swaps them, e.g. min 100 and max 10 become min 10 and max 100.
			if (!chartProperties.PrimaryAxisYAutoRange && chartProperties.PrimaryAxisYMinimum > chartProperties.PrimaryAxisYMaximum)
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}minimum and maximum values for the primary axis are inverted."), iOSCompiler.GetControlNameForCompiler(chartControl)),
					() =>
					{
						var primaryMinimum = chartProperties.PrimaryAxisYMinimum;
						chartProperties.PrimaryAxisYMinimum = chartProperties.PrimaryAxisYMaximum;
						chartProperties.PrimaryAxisYMaximum = primaryMinimum;
					}));
			}

			if (!chartProperties.SecondaryAxisYAutoRange && chartProperties.SecondaryAxisYMinimum > chartProperties.SecondaryAxisYMaximum)
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}minimum and maximum values for the secondary axis are inverted."), iOSCompiler.GetControlNameForCompiler(chartControl)),
					() =>
					{
						var secondaryMinimum = chartProperties.SecondaryAxisYMinimum;
						chartProperties.SecondaryAxisYMinimum = chartProperties.SecondaryAxisYMaximum;
						chartProperties.SecondaryAxisYMaximum = secondaryMinimum;
					}));
			}

			if (chartProperties.PrimaryAxisYLogarithmic)
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}uses a logarithmic axis that will be ignored on Windows 8."), iOSCompiler.GetControlNameForCompiler(chartControl))));
			}

			// Raised only when the minimum is not zero, since a zero minimum agrees with ranging
			// from zero; the fix turns 'Range from Zero' off.
			if (chartProperties.PrimaryAxisYRangeFromZero && chartProperties.PrimaryAxisYMinimum != 0)
			{
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}with 'Range from Zero' enabled will ignore 'Axis Y Minimum Value' on iPad."), iOSCompiler.GetControlNameForCompiler(chartControl)),
					() => { chartProperties.PrimaryAxisYRangeFromZero = false; }));
			}

			//Visible Axis
			if (chartProperties.PrimaryAxisYIsVisible)
			{
				// Needs a postfix and no currency; a currency set alongside the postfix skips this
				// message.
				if (chartProperties.AxisYPercentage && !string.IsNullOrEmpty(chartProperties.AxisYPostfix) && string.IsNullOrEmpty(chartProperties.AxisYCurrency))
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}with 'Primary Y Percentage' enabled will ignore Prefix and Postfix on iPad."), iOSCompiler.GetControlNameForCompiler(chartControl)),
						() => { chartProperties.AxisYPercentage = false; }));
				}
				// The postfix is trimmed first, so " % " also matches. The fix moves the meaning
				// into the Percentage flag and clears the postfix.
				if (!chartProperties.AxisYPercentage && !string.IsNullOrEmpty(chartProperties.AxisYPostfix) && chartProperties.AxisYPostfix.Trim() == "%")
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Chart {0}with 'Primary Y Postfix' as '%' should use the 'Percentage' option."), iOSCompiler.GetControlNameForCompiler(chartControl)),
						() =>
						{
							chartProperties.AxisYPercentage = true;
							chartProperties.AxisYPostfix = String.Empty;
						}));
				}
			}
			if (chartProperties.SecondaryAxisYIsVisible)
			{
				// Raised for every visible secondary axis, before the more specific secondary-axis
				// checks below.
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}uses a secondary axis that will be ignored on Windows 8."), iOSCompiler.GetControlNameForCompiler(chartControl))));

				if (chartProperties.SecondaryAxisYPercentage)
				{
					// Unlike the primary axis, either a postfix or a currency alone triggers this.
					if (!string.IsNullOrEmpty(chartProperties.SecondaryAxisYPostfix) || !string.IsNullOrEmpty(chartProperties.SecondaryAxisYCurrency))
					{
						_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}with 'Secondary Y Percentage' enabled will ignore Prefix and Postfix on iPad."), iOSCompiler.GetControlNameForCompiler(chartControl)),
							() => { chartProperties.SecondaryAxisYPercentage = false; }));
					}
				}

				// Bar and StackedBar only; column and other chart types keep the secondary axis.
				if (chartProperties.ChartType == ChartType.Bar ||
					chartProperties.ChartType == ChartType.StackedBar)
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Bar Chart {0}will ignore the secondary axis on iPad."), iOSCompiler.GetControlNameForCompiler(chartControl))));
				}

				if (!chartProperties.SecondaryAxisYPercentage && !string.IsNullOrEmpty(chartProperties.SecondaryAxisYPostfix) && chartProperties.SecondaryAxisYPostfix.Trim() == "%")
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Chart {0}with 'Secondary Y Postfix' as '%' should use the 'Percentage' option."), iOSCompiler.GetControlNameForCompiler(chartControl)),
						() =>
						{
							chartProperties.SecondaryAxisYPercentage = true;
							chartProperties.SecondaryAxisYPostfix = String.Empty;
						}));
				}
			}

			// Marker checks apply only while markers are visible; hidden markers skip all three.
			if (chartProperties.IsMarkerVisible)
			{
				// http://stackoverflow.com/questions/17569256/stacked-column-series-and-marker-visibility
				if (chartProperties.ChartType == ChartType.StackedBar || chartProperties.ChartType == ChartType.StackedColumn)
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Info, false, Localize.Me("A StackedColumn or StackedBar Chart can't show the markers on iPad.")));
				}

				if (chartProperties.MarkerPercentage)
				{
					if (!string.IsNullOrEmpty(chartProperties.MarkerPostfix) || !string.IsNullOrEmpty(chartProperties.MarkerCurrency))
					{
						_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The Chart {0}with 'Marker Percentage' enabled will ignore Prefix and Postfix on iPad."), iOSCompiler.GetControlNameForCompiler(chartControl)),
							() => { chartProperties.MarkerPercentage = false; }));
					}
				}
				// Follows the same trimmed "%" rule as the axis postfixes, and is checked after
				// the percentage test above.
				if (!chartProperties.MarkerPercentage && !string.IsNullOrEmpty(chartProperties.MarkerPostfix) && chartProperties.MarkerPostfix.Trim() == "%")
				{
					_errors.Add(new CompilerError(chartControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Chart {0}with 'Marker Postfix' as '%' should use the 'Percentage' option."), iOSCompiler.GetControlNameForCompiler(chartControl)),
						() =>
						{
							chartProperties.MarkerPercentage = true;
							chartProperties.MarkerPostfix = String.Empty;
						}));
				}
			}

			// Stacked charts must have the same values all positive or all negative.
			if (chartProperties.ChartType == ChartType.StackedArea ||
				chartProperties.ChartType == ChartType.StackedBar || chartProperties.ChartType == ChartType.StackedColumn ||
				chartProperties.ChartType == ChartType.Stacked100Column || chartProperties.ChartType == ChartType.Stacked100Bar)
			{
				// Raised for every stacked type without looking at the data, as a reminder about
				// the sign rule.
				_errors.Add(new CompilerError(chartControl, CompilerErrorType.Error, false, string.Format(Localize.Me("The values of the Stacked Chart {0}must either be all positive or negative."), iOSCompiler.GetControlNameForCompiler(chartControl))));
			}
		}

		/// <summary>
		/// Only data views that are layout controls with a non-null layout are checked; anything
		/// else returns without a finding. Shared drillable checks run first, then layout, alert
		/// and table-size checks.
		/// </summary>
		private void VisitDataView(IiOSDataView dataView)
		{
			BoardToolboxControlWithLayout control = dataView as BoardToolboxControlWithLayout;
			if (control != null && control.Layout != null)
			{
				VisitDrillableControl(control);
				// Binary cubes are reported unless their data type is Signature.
				if (control.Layout.CoreLayout.Blocks.Values.OfType<InfocubeBlock>().Any(x => x.Cube != null && x.Cube.IsBinary() && x.Cube.DataType != DataTypeEnum.Signature))
				{
					_errors.Add(new CompilerError(control, CompilerErrorType.Error, false, string.Format(Localize.Me("The DataView {0}uses a BLOB cube and will not be displayed."), iOSCompiler.GetControlNameForCompiler(control))));
				}

				// More than two row entities is reported; two or fewer pass.
				if (control.Layout.CoreLayout.ByRowIdx.Count > 2)
				{
					_errors.Add(new CompilerError(control, CompilerErrorType.Error, false, string.Format(Localize.Me("The DataView {0}with more than 2 entities by row will not be displayed on iPad."), iOSCompiler.GetControlNameForCompiler(control))));
				}

				// The matching blocks are captured in a list so the fix later converts exactly
				// these to Arrow.
				List<Block> wrongAlertBlocks = control.Layout.CoreLayout.Blocks.Values.Where(x => x.AlertType == AlertTypeEnum.Circle).ToList();
				if (wrongAlertBlocks.Any())
				{
					_errors.Add(new CompilerError(control, CompilerErrorType.Error, false, string.Format(Localize.Me("The DataView {0}uses a 'Circles' Conditional Formatting that will be ignored."), iOSCompiler.GetControlNameForCompiler(control)),
					() =>
					{
						wrongAlertBlocks.ForEach(x => x.AlertType = AlertTypeEnum.Arrow);
						// Re-lays out the control so the changed alert type shows in the designer.
						control.LayoutResult();
					}));
				}

				if (dataView.Table != null)
				{
					// Cell count is rows times columns, e.g. 300 rows × 200 columns = 60,000,
					// which is above the 50,000 threshold and warns.
					int cellProcessed = dataView.Table.Rows.Count * dataView.Table.Columns.Count;

					if (cellProcessed > 50000)
					{
						_errors.Add(new CompilerError(control, CompilerErrorType.Warning, false, string.Format(Localize.Me("The DataView {0}must render {1} cells, this may slow down the screen rendering."), iOSCompiler.GetControlNameForCompiler(control), cellProcessed)));
					}

					// Counts rows only, not cells, and applies only to master views.
					if (control.IsMasterLayout && dataView.Table.Rows.Count > MAXOFFLINEMASTERROWS)
					{
						_errors.Add(new CompilerError(control, CompilerErrorType.Warning, false, string.Format(Localize.Me("The DataView {0}is master and has more than {1} rows, it'll be ignored when being offline."), iOSCompiler.GetControlNameForCompiler(control), MAXOFFLINEMASTERROWS)));
					}
				}
			}
		}

		/// <summary>
		/// Both grid kinds go through the same data-view checks.
		/// </summary>
		public override void Visit(DataViewAbstractControl gridControl)
		{
			VisitDataView(gridControl);
		}

		public override void Visit(BoardToolbox.Controls.DXGrid.DXGridControl gridControl)
		{
			VisitDataView(gridControl);
		}

		/// <summary>
		/// Warns when the data holds more than 400 points, so 400 passes and 401 warns.
		/// </summary>
		public override void Visit(BubbleChart3DControl bubbleChart)
		{
			VisitDrillableControl(bubbleChart);

			if (bubbleChart != null && bubbleChart.Data != null && bubbleChart.Data.Data.Count > 400)
			{
				_errors.Add(new CompilerError(bubbleChart, CompilerErrorType.Warning, false, string.Format(Localize.Me("The BubbleChart {0}may slow down the screen rendering."), iOSCompiler.GetControlNameForCompiler(bubbleChart))));
			}
		}

		/// <summary>
		/// A cockpit gets only the shared drillable checks.
		/// </summary>
		public override void Visit(CockpitControl cockpitControl)
		{
			VisitDrillableControl(cockpitControl);
		}

		/// <summary>
		/// Controls routed to ReportIgnoredControl get no other checks, not even the size and
		/// scroll checks.
		/// </summary>
		public override void Visit(HeatmapControl heatmapControl)
		{
			ReportIgnoredControl(heatmapControl);
		}

		public override void Visit(TreemapControl treemapControl)
		{
			ReportIgnoredControl(treemapControl);
		}

		/// <summary>
		/// The fix keeps bold and makes the style Normal.
		/// </summary>
		public override void Visit(ButtonControl buttonControl)
		{
			VisitBoardToolboxControlWithLayout(buttonControl);

			if (buttonControl.ButtonConfigurationProperties.FontWeight == FontWeights.Bold &&
				buttonControl.ButtonConfigurationProperties.FontStyle == FontStyles.Italic)
			{
				_errors.Add(new CompilerError(buttonControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The control {0}can't display Bold and Italic text at the same time."), iOSCompiler.GetControlNameForCompiler(buttonControl)),
					() =>
					{
						buttonControl.ButtonConfigurationProperties.FontStyle = FontStyles.Normal;
					}));
			}
		}

		/// <summary>
		/// The uniform-radius test and the maximum-radius test are separate, so a label can get
		/// both messages.
		/// </summary>
		public override void Visit(LabelControl labelControl)
		{
			VisitBoardToolboxControlWithLayout(labelControl);

			// http://stackoverflow.com/questions/11821026/rounded-rectangle-with-different-corner-radii-in-objective-c
			CornerRadius cornerRadius = labelControl.LabelConfigurationProperties.CornerRadius;
			// The fix applies the top-left radius to all four corners.
			if (!BoardClientUtils.IsUniform(cornerRadius))
			{
				_errors.Add(new CompilerError(labelControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Label {0}must have an uniform radius to be correctly displayed on iPad."), iOSCompiler.GetControlNameForCompiler(labelControl)),
					() =>
					{
						labelControl.LabelConfigurationProperties.CornerRadius = new CornerRadius(labelControl.LabelConfigurationProperties.CornerRadius.TopLeft);
					}));

			}
			// The limit is half the smaller rendered side, rounded first. For a 120×40 label the
			// limit is 20, so a radius of 25 is reported and the fix sets 20.
			if (cornerRadius.TopLeft > 0)
			{
				double rectangleDimension = Math.Round(Math.Min(labelControl.ActualWidth, labelControl.ActualHeight), 0);
				if (cornerRadius.TopLeft > rectangleDimension / 2)
				{
					_errors.Add(new CompilerError(labelControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The radius for Label {0}should be at most {1}."), iOSCompiler.GetControlNameForCompiler(labelControl), (rectangleDimension / 2).ToString("N0")),
						() =>
						{
							labelControl.LabelConfigurationProperties.CornerRadius = new CornerRadius(rectangleDimension / 2);
						}));
				}
			}

			// As for buttons, the fix keeps bold and makes the style Normal.
			if (labelControl.LabelConfigurationProperties.FontWeight == FontWeights.Bold && labelControl.LabelConfigurationProperties.FontStyle == FontStyles.Italic)
			{
				_errors.Add(new CompilerError(labelControl, CompilerErrorType.Info, false, string.Format(Localize.Me("The Label {0}can't display Bold and Italic text at the same time."), iOSCompiler.GetControlNameForCompiler(labelControl)),
					() =>
					{
						labelControl.LabelConfigurationProperties.FontStyle = FontStyles.Normal;
					}));
			}
		}

		/// <summary>
		/// One Info entry naming the control; the control-type overrides below all use it.
		/// </summary>
		private void ReportIgnoredControl(BoardToolboxControl control)
		{
			_errors.Add(new CompilerError(control, CompilerErrorType.Info, false, string.Format(Localize.Me("The control {0}will be ignored by the compiler."), iOSCompiler.GetControlNameForCompiler(control))));
		}

		/// <summary>
		/// This and the following overrides only report their control type as ignored.
		/// </summary>
		public override void Visit(WebViewerControl webViewerControl)
		{
			ReportIgnoredControl(webViewerControl);
		}

		public override void Visit(NavigationControl navigationControl)
		{
			ReportIgnoredControl(navigationControl);
		}

		public override void Visit(AbstractPagerControl abstractPagerControl)
		{
			ReportIgnoredControl(abstractPagerControl);
		}

		public override void Visit(RtfControl rtfControl)
		{
			ReportIgnoredControl(rtfControl);
		}

		public override void Visit(CalendarControl calendarControl)
		{
			ReportIgnoredControl(calendarControl);
		}

		public override void Visit(TimeBarControl timeBarControl)
		{
			ReportIgnoredControl(timeBarControl);
		}

		public override void Visit(MapControl mapControl)
		{
			ReportIgnoredControl(mapControl);
		}

		public override void Visit(NewChartControl newChartControl)
		{
			ReportIgnoredControl(newChartControl);
		}

		public override void Visit(BoardBookControl control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(BoardPreviewPanel control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(BoardUniformPanel control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(CarouselControl control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(BoardTabControl control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(BoardExpanderContainer control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(TileViewContainer control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(TransitionContainerControl control)
		{
			ReportIgnoredControl(control);
		}

		public override void Visit(TrellisControl control)
		{
			ReportIgnoredControl(control);
		}
		#endregion
		#endregion
	}
}
