/*
 * Shows a dataview as the master pane and mirrors its layout and result into a second
 * CartsDataViewControl in the slave pane. The constructor uses the given control directly as
 * master, with an empty Border as the slave placeholder, and sets IsFirstMaster. Once loaded, the
 * container listens for the master's render-or-fail event. The first render creates the slave
 * dataview and defers its layout until that control loads; later renders reuse it and lay it out
 * at once.
 */
using System;
using System.Windows;
using BoardUtilities;
using Application = System.Windows.Application;
using System.Windows.Controls;
using System.Collections.Generic;
using BoardSilverlightSharedStructures;
using BoardSharedStructures;
using BoardServerInterface;
using BoardToolbox.Controls.DXGrid;

namespace BoardToolbox.Controls
{
    public class CompositeContainerWithDataviewSlave : CompositeContainerBase, ISilverlightControlProvider
    {
        public CompositeContainerWithDataviewSlave()
        {
            this.ToolBox = (FrameworkElement)this.mainGrid.Resources["DataviewSlaveToolBox"];
            this.ToolBox.DataContext = this;
            Loaded += CompositeContainerWithDataview_Loaded;
        }

        


        private void CompositeContainerWithDataview_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked first so the subscription and layout request happen only once.
            Loaded -= CompositeContainerWithDataview_Loaded;
            Master.BoardLayoutRenderedOrFailed +=
                Dataview_BoardLayoutRenderedOrFailed;
            Master.ContextMenu = null;
            this.ContextMenu = null;
            Master.LayoutResult();
            // Here PrepareForPinboard runs after the layout request, whereas the master container
            // calls it in its constructor.
            Master.PrepareForPinboard();
        }

        public CompositeContainerWithDataviewSlave(
            BoardToolboxControlWithLayout masterControl, string title) : this()
        {
            masterControl.Width = Double.NaN;
            masterControl.Height = Double.NaN;
            masterControl.ContextMenu = null;
            this.ContextMenu = null;

            MasterContent = masterControl;

            masterControl.LayoutInvalidated(Guid.Empty, masterControl.Layout.CoreLayout.DatabaseName);
            Title = title;

            SlaveContent = new Border();

            IsFirstMaster = true;
        }

        /// <summary>
        /// Unlike the master container, this handler does not check for a null layout or result;
        /// both are passed on as they are.
        /// </summary>
        private void Dataview_BoardLayoutRenderedOrFailed(IBoardToolboxControlWithLayout control)
        {
            CartsDataViewControl masterControlDataview = null;

            if (SlaveContent == null || !(SlaveContent is CartsDataViewControl))
            {
                masterControlDataview = new CartsDataViewControl();
                // A new slave calls LayoutResult from its own Loaded handler rather than
                // immediately.
                masterControlDataview.Loaded += Dataview_Loaded;

                masterControlDataview.Layout = control.Layout;
                masterControlDataview.Result = control.Result;
                SlaveContent = masterControlDataview;
                masterControlDataview.UpdateLayout();
            }
            else
            {

                // Reuses the existing slave, swapping in the latest layout and result and laying
                // it out again.
                masterControlDataview = (CartsDataViewControl)SlaveContent;
                masterControlDataview.Layout = control.Layout;
                masterControlDataview.Result = control.Result;

                masterControlDataview.LayoutResult();
            }
        }


        /// <summary>
        /// Detaches the render handler after the base cleanup; the slave content is left as it is.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Master.BoardLayoutRenderedOrFailed -=
                Dataview_BoardLayoutRenderedOrFailed;
        }

        /// <summary>
        /// Ignores senders that are not BoardToolboxControlWithLayout, and unhooks itself so each
        /// slave is laid out only once on load.
        /// </summary>
        void Dataview_Loaded(object sender, RoutedEventArgs e)
        {
            BoardToolboxControlWithLayout t= sender as BoardToolboxControlWithLayout;
            if (t == null)
                return;
            t.Loaded -= Dataview_Loaded;
            t.LayoutResult();
        }

        ~CompositeContainerWithDataviewSlave()
        { }

        public TransitToolboxControl AddSilverlightControl(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid,
            Screen scr)
        {
            // Same wiring as the master container, but with the slave transit type.
            TransitCompositeContainerWithDataviewSlave result = new TransitCompositeContainerWithDataviewSlave(this, masterObjectGuid);
            this.AddBaseForSL(result, targetList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, scr);
            return result;
        }
    }
}
