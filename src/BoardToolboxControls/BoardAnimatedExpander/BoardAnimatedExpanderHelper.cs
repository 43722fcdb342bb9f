/*
 * Builds the button view models for the animated expander toolbar from a control's commands and
 * visibility properties. The contextual set holds select, reset selection and drilldown buttons,
 * and all of them start collapsed. The standard set comes from the base-control overload, which
 * contributes only Print; the layout-control overload then puts Master, DataView, Export, Add to
 * cart and Layout ahead of it. Each call creates new view model instances, so the visibility and
 * pressed values are those the control reports at the time of the call.
 */
using System.Collections.Generic;
using System.Windows;
using BoardToolbox.Controls;
using BoardUtilities.Globalization;

namespace BoardToolbox.BoardToolboxControls.BoardAnimatedExpander
{
    public static class BoardAnimatedExpanderHelper
    {
        /// <summary>
        /// Every contextual button is created with Visibility.Collapsed, so none of them shows
        /// until its Visibility is changed later.
        /// </summary>
        public static List<AnimatedExpanderButtonViewModel> GetContextualActions(BoardToolboxControlWithLayout control)
        {
            var contextualActions = new List<AnimatedExpanderButtonViewModel>
            {
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.Selection,
                    Localize.Me("Select"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/Select.png",
                    control.DoSelectionCommand,
                    Visibility.Collapsed),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.ResetSelection,
                    Localize.Me("Restore screen selection"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/PagerClear.png",
                    control.ResetSelectionCommand,
                    Visibility.Collapsed),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.Drilldown,
                    Localize.Me("Drilldown (Hold Ctrl and Click to configure)"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/Drilldown.png",
                    control.ManageDrilldownCommand,
                    Visibility.Collapsed)
            };

            return contextualActions;
        }

        public static List<AnimatedExpanderButtonViewModel> GetStandardActions(BoardToolboxControlWithLayout control)
        {
            // The cast makes overload resolution pick the BoardToolboxControl overload; called
            // with the uncast control, this call would bind to this method again and recurse.
            var standardActions = GetStandardActions((BoardToolboxControl)control);

            var actionsToInsert = new List<AnimatedExpanderButtonViewModel>
            {
                new AnimatedExpanderToggleButtonViewModel(
                    AnimatedExpanderButtonType.Master,
                    Localize.Me("Master"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/Master.png",
                    control.DoMasterCommand,
                    control.IsMasterLayout ? Visibility.Visible : Visibility.Collapsed,
                    control.IsMasterLayout),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.ShowDataView,
                    Localize.Me("Show DataView"),
                    "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/Dataview.png",
                    control.ShowLayoutInDataViewCommand,
                    Visibility.Visible),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.Export,
                    Localize.Me("Export"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/Excel.png",
                    control.XlsExportCommand,
                    control.PrintVisibility),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.AddToCart,
                    Localize.Me("Add to cart"),
                    "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/AddtoCart2.png",
                    control.AddToCartCommand,
                    control.AddToCartVisibility),
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.Layout,
                    Localize.Me("Layout"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BoardAnimatedExpander/Images/Layout.png",
                    control.ShowLayoutWindowCommand,
                    control.LayoutVisibility)
            };

            // Inserting at index 0 puts these five ahead of Print, giving the order Master,
            // DataView, Export, Add to cart, Layout, Print.
            standardActions.InsertRange(0, actionsToInsert);

            return standardActions;
        }

        public static List<AnimatedExpanderButtonViewModel> GetStandardActions(BoardToolboxControl control)
        {
            // The list holds one Print button; the layout overload builds on this list.
            return new List<AnimatedExpanderButtonViewModel>
            {
                new AnimatedExpanderButtonViewModel(
                    AnimatedExpanderButtonType.Print,
                    Localize.Me("Print"),
                    "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/DXGridControl/Images/Print.png",
                    control.PrintCommand,
                    control.PrintVisibility)
            };
        }
    }
}
