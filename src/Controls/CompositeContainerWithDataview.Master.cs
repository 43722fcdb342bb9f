/*
 * Hosts a grid as the master pane and a chart of one grid row as the slave pane. The constructor
 * turns the given control into a CartMasterDataview and disposes the original, then puts an empty
 * Border in the slave pane until a chart exists. Once loaded, the container listens for the
 * master's render-or-fail event and asks for a layout. Each successful render charts the totals
 * row. SelectChart later swaps or refreshes the chart, depending on whether the row differs from
 * mLastSelectedRow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardServerInterface;
using BoardUtilities;
using BoardUtilities.Globalization;
using MoreLinq;
using BoardToolbox.Controls.DXGrid;
using Application = System.Windows.Application;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardToolbox.Controls;
using BoardClientLibrary;

namespace BoardToolbox.Controls
{
    public class CompositeContainerWithDataviewMaster : CompositeContainerBase, ISilverlightControlProvider
    {
        /// <summary>
        /// Row position of the last charted row; SelectChart compares against it to choose between
        /// building a new chart and only updating points. Starts at 0.
        /// </summary>
        int mLastSelectedRow;
        ~CompositeContainerWithDataviewMaster()
        { }

        public CompositeContainerWithDataviewMaster()
        {
            this.ToolBox = (FrameworkElement)this.mainGrid.Resources["DataviewMasterToolBox"];
            this.ToolBox.DataContext = this;

            Loaded += CompositeContainerWithDataview_Loaded;
        }

        /// <summary>
        /// Chains to this() so the toolbox and the Loaded handler are in place first; NaN width and
        /// height let the master size itself to the container.
        /// </summary>
        public CompositeContainerWithDataviewMaster(BoardToolboxControlWithLayout masterControl, string title) : this()
        {
            masterControl.Width = Double.NaN;
            masterControl.Height = Double.NaN;
            masterControl.ContextMenu = null;
            this.ContextMenu = null;
            masterControl.PrepareForPinboard();

            // ConvertTo disposes masterControl, so from here on only dv is used.
            BoardToolbox.Controls.DXGrid.CartMasterDataview dv = ConvertTo(masterControl);

            MasterContent = dv;

            SlaveContent = new Border();

            dv.LayoutInvalidated(Guid.Empty, dv.Layout.CoreLayout.DatabaseName);

            Title = title;
            // Unlike the slave container, which sets this to true.
            this.IsFirstMaster = false;
        }

        /// <summary>
        /// Builds a CartMasterDataview from the control's layout, configuration and owner screen.
        /// If cells are transparent, text is forced to black so it stays readable. Every non-hidden
        /// block is added to the thumbnail block list, and block actions and appearance are
        /// cleared. The source control is disposed before returning, so callers must not use it
        /// again.
        /// </summary>
        public CartMasterDataview ConvertTo(BoardToolboxControlWithLayout masterControl)
        {
            CartMasterDataview dv = new CartMasterDataview();
            dv.Layout = masterControl.Layout;
            dv.ConfigurationProperties = masterControl.ConfigurationProperties;
            dv.OwnerScreen = masterControl.OwnerScreen;

            if (dv.DataViewConfigurationProperties.CellBackground.IsTransparent())
                dv.DataViewConfigurationProperties.GridForeground = Brushes.Black;

            //Let the board be streched its row and column span
            dv.Width = Double.NaN;
            dv.Height = Double.NaN;

            ((DataViewLayout)dv.Layout).BlocksIDRequiredForThumbnails.AddRange(dv.Layout.CoreLayout.Blocks
                                                         .Where(x => !x.Value.Hidden)
                                                         .Select(x => (x.Key)));
            ((DataViewLayout)dv.Layout).BlocksActions.Clear();
            ((DataViewLayout)dv.Layout).BlocksAppearance.Clear();

            // Disposed only after its layout, configuration and screen have been handed to dv.
            masterControl.Dispose();

            return dv;
        }

        private void CompositeContainerWithDataview_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked first so this setup runs once even if the control is loaded again.
            Loaded -= CompositeContainerWithDataview_Loaded;
            Master.BoardLayoutRenderedOrFailed +=
                Dataview_BoardLayoutRenderedOrFailed;
            Master.ContextMenu = null;
            this.ContextMenu = null;
            // The render handler is attached before the layout is requested so the resulting event
            // reaches it.
            Master.LayoutResult();
        }

        private void Dataview_BoardLayoutRenderedOrFailed(IBoardToolboxControlWithLayout control)
        {
            // A failed render leaves no layout or result, so there is nothing to chart.
            if (control.Layout == null || control.Result == null)
                return;

            // Assumes the master is a CartMasterDataview; the thumbnail block list is cleared and
            // refilled so it matches the current blocks without duplicates.
            CartMasterDataview dv = (CartMasterDataview)control;

            ((DataViewLayout)dv.Layout).BlocksIDRequiredForThumbnails.Clear();
            ((DataViewLayout)dv.Layout).BlocksIDRequiredForThumbnails.AddRange(
                dv.Layout.CoreLayout.Blocks.Where(x => !x.Value.Hidden).Select(x => x.Key));

            if (dv.Table.Rows.Count == 0)
                return;

            // The totals row sits last when DownTotal is set and first otherwise; with 5 rows and
            // DownTotal true this is Rows[4].
            DataRow totalRow = control.Layout.CoreLayout.DownTotal ? dv.Table.Rows[dv.Table.Rows.Count - 1] : dv.Table.Rows[0];
            if (totalRow == null)
                return;

            // Only the first cell is used; if it is not a BoardDataViewValue, the as-cast yields
            // null and UpdateChart does nothing.
            UpdateChart(totalRow[0] as BoardDataViewValue, (DXGridControl)control);
        }

        /// <summary>
        /// Ignores null values and row positions below 0 or equal to int.MaxValue. Otherwise it
        /// maps the position through RowPositionToDataRow to a table index and builds a fresh
        /// SlaveChart from that row's cells. The previous chart is cleaned and the new one becomes
        /// the slave content.
        /// </summary>
        public void UpdateChart(BoardDataViewValue value, DXGridControl control)
        {
            if (value != null)
                if (value.RowPosition>-1 && value.RowPosition< int.MaxValue)
                {
                    DataRow row = control.Table.Rows[control.Table.RowPositionToDataRow[value.RowPosition]];

                    SlaveChart sc = new SlaveChart() { MasterDataview = (CartMasterDataview)MasterContent };

                    DataViewUtils.AddSeriesToChart(control.Layout.CoreLayout, row.ItemArray.Cast<IBoardDataViewValue>(), control.Layout.CoreLayout.Blocks,
                        ((DataViewLayout)control.Layout).BlocksIDRequiredForThumbnails, sc, true, true, true,
                        Brushes.Transparent);

                    if(sc != null)
                    {
                        // The outgoing chart is cleaned before it is replaced; a Border
                        // placeholder needs no cleanup.
                        if (SlaveContent != null && SlaveContent is SlaveChart)
                            ((SlaveChart)SlaveContent).Clean();

                        // The chart title comes from the row attribute's element description.
                        sc.DefaultView.ChartTitle.Content = ((BoardAbstractValue)value).RowAttribute.ElementDescription.CapsuleWithCheckDesignMode(); 
                        
                    }
                    mLastSelectedRow = value.RowPosition;
                    SlaveContent = sc;
                }
        }


        /// <summary>
        /// Acts only when the slave pane is hidden: it sets the flag first, then refreshes the
        /// content.
        /// </summary>
        public void ShowChartIfCollapsed()
        {
            if (!IsSlaveChecked)
            {
                IsSlaveChecked = true;
                UpdateSlaveContent();
            }
        }

        /// <summary>
        /// For a new row, it rebuilds the chart and tells it to apply the value once loaded. For
        /// the same row, it only updates points on the existing chart. Both paths cast SlaveContent
        /// to SlaveChart, so a chart must already be shown.
        /// </summary>
        public void SelectChart(BoardDataViewValue dataValue)
        {
            if (mLastSelectedRow!= dataValue.RowPosition  )
            {
                UpdateChart(dataValue, (DXGridControl)Master);

                mLastSelectedRow = dataValue.RowPosition;
                ((SlaveChart)SlaveContent).SetUpdateOnLoad(dataValue);
            }
            else
            {
                ((SlaveChart)SlaveContent).UpdatePoints(dataValue);
            }

        }

        /// <summary>
        /// Detaches the Loaded and render handlers, cleans any chart, and empties the slave pane.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Loaded -= CompositeContainerWithDataview_Loaded;
            Master.BoardLayoutRenderedOrFailed -=
                Dataview_BoardLayoutRenderedOrFailed;

            if (this.SlaveContent != null && SlaveContent is SlaveChart)
                ((SlaveChart)SlaveContent).Clean();

            this.SlaveContent = null;
            base.Dispose();
        }

        public TransitToolboxControl AddSilverlightControl(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid,
            Screen scr)
        {
            // The transit object is tied to this container and the master object guid;
            // AddBaseForSL fills it from the filters and layout results and records it in
            // targetList.
            TransitCompositeContainerWithDataviewMaster result = new TransitCompositeContainerWithDataviewMaster(this, masterObjectGuid);
            this.AddBaseForSL(result, targetList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, scr);
            return result;
        }
    }
}
