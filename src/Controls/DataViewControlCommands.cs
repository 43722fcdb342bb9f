/*
 * Declares the ribbon commands that data view configuration uses, each exposed through a static
 * property. Each getter builds its RibbonCommand on first access, caches it in a private static
 * field and returns that same instance afterwards. Because the instance never changes, a
 * CommandBinding created with it (as DataViewConfigurator does for the two brush commands) matches
 * every control that fires the command. All commands here use the Ribbon type as owner, pass a
 * command name plus a label from Localize.Me, and some also take images and a description.
 */
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardClientLibrary;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
	public static class DataViewControlCommands
	{
	    /// <summary>
	    /// Stays null until the getter first runs. Every backing field below follows this same
	    /// pattern.
	    /// </summary>
	    private static RibbonCommand _DisableInCellDataEntryBasedOn = null;
        public static RibbonCommand DisableInCellDataEntryBasedOn
        {
            // The ?? assignment builds the command only while the field is null. After that the
            // cached instance is returned, so callers share one command object.
            get { return _DisableInCellDataEntryBasedOn  ?? (_DisableInCellDataEntryBasedOn = new RibbonCommand("DisableInCellDataEntryBasedOn", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Disable Pattern Based Allocation At Cell Level"))); }
        }

        private static RibbonCommand _ToggleHorizontalLines = null;
        public static RibbonCommand ToggleHorizontalLines
        {
            // Uses the short constructor form with only a name, owner type and label, so the
            // command gets no image or description.
            get { return _ToggleHorizontalLines ?? (_ToggleHorizontalLines = new RibbonCommand("ToggleHorizontalLines", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Horizontal Border Lines"))); }
        }

        private static RibbonCommand _ToggleVerticalLines = null;
        public static RibbonCommand ToggleVerticalLines
        {
            // The registered name matches the property name, as it does for most commands in this
            // class. The exceptions are FlattenLevel and Flattening.
            get { return _ToggleVerticalLines ?? (_ToggleVerticalLines = new RibbonCommand("ToggleVerticalLines", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Vertical Border Lines"))); }
        }

        private static RibbonCommand _ShowTotalsOnExpandedGroups = null;
        public static RibbonCommand ShowTotalsOnExpandedGroups
        {
            get { return _ShowTotalsOnExpandedGroups ?? (_ShowTotalsOnExpandedGroups = new RibbonCommand("ShowTotalsOnExpandedGroups", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Totals On Expanded Groups"))); }
        }

        private static RibbonCommand _configureBlocksWidth = null;
        public static RibbonCommand ConfigureBlocksWidth
        {
            // The backing field here starts with a lowercase letter and no underscore. The getter
            // still follows the same lazy pattern.
            get { return _configureBlocksWidth ?? (_configureBlocksWidth = new RibbonCommand("ConfigureBlocksWidth", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Configure Blocks Width"))); }
        }

        private static RibbonCommand _SlidingToolbarHidden = null;
        public static RibbonCommand SlidingToolbarHidden
        {
            get { return _SlidingToolbarHidden ?? (_SlidingToolbarHidden = new RibbonCommand("SlidingToolbarHidden", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Hide Sliding Toolbar"))); }
        }

        private static RibbonCommand _enableAlertsDesaturation = null;
        public static RibbonCommand EnableAlertsDesaturation
        {
            // The label "Desaturate alerts" comes from Localize.Me, like every other label in this
            // class.
            get { return _enableAlertsDesaturation ?? (_enableAlertsDesaturation = new RibbonCommand("EnableAlertsDesaturation", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Desaturate alerts"))); }
        }

        private static RibbonCommand _WrapTextColumns = null;
        public static RibbonCommand WrapTextColumns
        {
            // Same lazy pattern as the commands above; only the name and label differ.
            get { return _WrapTextColumns ?? (_WrapTextColumns = new RibbonCommand("WrapTextColumns", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),Localize.Me("Wrap Text Columns"))); }
        }

        private static RibbonCommand _UnbalancedHierarchies = null;
        public static RibbonCommand UnbalancedHierarchies
        {
            get { return _UnbalancedHierarchies ?? (_UnbalancedHierarchies = new RibbonCommand("UnbalancedHierarchies", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Unbalanced Hierarchies"))); }
        }

        private static RibbonCommand _HideHeader = null;
        public static RibbonCommand HideHeader
        {
            get { return _HideHeader ?? (_HideHeader = new RibbonCommand("HideHeader", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Hide Header"))); }
        }

        private static RibbonCommand _ShowOnlyGrandTotal = null;
        public static RibbonCommand ShowOnlyGrandTotal
        {
            // Both HideHeader and ShowOnlyGrandTotal use the three-argument constructor with no
            // icon.
            get { return _ShowOnlyGrandTotal ?? (_ShowOnlyGrandTotal = new RibbonCommand("ShowOnlyGrandTotal", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Only Grand Total"))); }
        }

        private static RibbonCommand _ShowImagesOnTotals = null;
        public static RibbonCommand ShowImagesOnTotals
        {
            get { return _ShowImagesOnTotals ?? (_ShowImagesOnTotals = new RibbonCommand("ShowImagesOnTotals", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Images On Totals"))); }
        }

        private static RibbonCommand _HideScrollBars = null;
        public static RibbonCommand HideScrollBars
        {
            get { return _HideScrollBars ?? (_HideScrollBars = new RibbonCommand("HideScrollBars", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Hide ScrollBars"))); }
        }

        private static RibbonCommand _LinkDataView = null;
        public static RibbonCommand LinkDataView
        {
            // The registered name "LinkDataView" is also the property name.
            get { return _LinkDataView ?? (_LinkDataView = new RibbonCommand("LinkDataView", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Link DataView"))); }
        }

        private static RibbonCommand _RowFormatter = null;
        public static RibbonCommand RowFormatter
        {
            // The label reads "Cell Template" even though the registered name is "RowFormatter".
            get { return _RowFormatter ?? (_RowFormatter = new RibbonCommand("RowFormatter", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Cell Template"))); }
        }

        private static RibbonCommand _DisableDefaultRowFormatter = null;
        public static RibbonCommand DisableDefaultRowFormatter
        {
            // The label refers to a cell template, while the name refers to the default row
            // formatter.
            get { return _DisableDefaultRowFormatter ?? (_DisableDefaultRowFormatter = new RibbonCommand("DisableDefaultRowFormatter", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Disable Default Cell Template"))); }
        }

        private static RibbonCommand _EditRowFormatter = null;
        public static RibbonCommand EditRowFormatter
        {
            // Passes an image resource path as the fourth argument. The explicit (string)null cast
            // picks the string-typed constructor overload, because a bare null could not decide
            // between overloads.
            get { return _EditRowFormatter ?? (_EditRowFormatter = new RibbonCommand("EditRowFormatter", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Edit Cell Templates"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/RowFormatActive.png", (string)null)); }
        }

        /// <summary>
        /// This field name differs from its property name. It is still read and written only by the
        /// ApplyRowFormattingToDrill getter.
        /// </summary>
        private static RibbonCommand applyRowFormattingToDrillinsertNewRow = null;
        public static RibbonCommand ApplyRowFormattingToDrill
        {
            get { return applyRowFormattingToDrillinsertNewRow ?? (applyRowFormattingToDrillinsertNewRow = new RibbonCommand("ApplyRowFormattingToDrill", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Propagate Cell Template On Drill Down"))); }
        }

        private static RibbonCommand insertNewRow = null;
        public static RibbonCommand InsertNewRow
        {
            // Like EditRowFormatter, this command passes one image path and a string-typed null
            // for the second image argument.
            get { return insertNewRow ?? (insertNewRow = new RibbonCommand("InsertNewRow", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Insert New Rows"), "pack://application:,,,/BoardUILibrary;component/Images/HeaderImages/InsertNewRow.png", (string)null)); }
        }

        private static RibbonCommand configureTriggers = null;
        public static RibbonCommand ConfigureTriggers
        {
            // The registered name is "ConfigureTriggers", but the label shown is "Set Trigger".
            // The image comes from the header images folder.
            get { return configureTriggers ?? (configureTriggers = new RibbonCommand("ConfigureTriggers", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Set Trigger"), "pack://application:,,,/BoardUILibrary;component/Images/HeaderImages/Execute.png", (string)null)); }
        }

        private static RibbonCommand disableGroupByAlerts = null;
        public static RibbonCommand DisableGroupByAlerts
        {
            // Builds both image arguments from WorkspaceCommands.IconsBaseDir plus the same
            // relative path, so both image slots use one file. The last argument adds a localized
            // description.
            get { return disableGroupByAlerts ?? (disableGroupByAlerts = new RibbonCommand("DisableGroupByAlerts", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Disable Group Alerts"), WorkspaceCommands.IconsBaseDir + "32/Breakpoint.png", WorkspaceCommands.IconsBaseDir + "32/Breakpoint.png", Localize.Me("Enable or disable the alerts when a group isn't visible."))); }
        }

        private static RibbonCommand collapseGrouping = null;
        public static RibbonCommand CollapseGrouping
        {
            // No image or description is given, unlike the nearby toggle commands.
            get { return collapseGrouping ?? (collapseGrouping = new RibbonCommand("CollapseGrouping", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Collapse Grouping"))); }
        }

        private static RibbonCommand printColors = null;
        public static RibbonCommand PrintColors
        {
            // Both image arguments point to the same file, and the description is localized.
            get { return printColors ?? (printColors = new RibbonCommand("PrintColors", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Color Printing"), WorkspaceCommands.IconsBaseDir + "32/Paintbrush-2.png", WorkspaceCommands.IconsBaseDir + "32/Paintbrush-2.png", Localize.Me("Enable or disable the printing of color formattings for the selected Dataview."))); }
        }

        private static RibbonCommand insertNewMember = null;
        public static RibbonCommand InsertNewMember
        {
            // Uses full resource paths instead of IconsBaseDir, repeated for both image arguments,
            // and adds a localized description.
            get { return insertNewMember ?? (insertNewMember = new RibbonCommand("InsertNewMember", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Insert New Members"), "pack://application:,,,/BoardUILibrary;component/Images/HeaderImages/TableInsertRow.png", "pack://application:,,,/BoardUILibrary;component/Images/HeaderImages/TableInsertRow.png", Localize.Me("Enable or disable the insertion of new members."))); }
        }

        private static RibbonCommand _FlattenLevel = null;
        public static RibbonCommand FlattenLevel
        {
            // Registers under the name "Flatten Level", which contains a space, instead of the
            // property name FlattenLevel.
            get { return _FlattenLevel ?? (_FlattenLevel = new RibbonCommand("Flatten Level", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Flatten Level"))); }
        }

        private static RibbonCommand flattening = null;
        public static RibbonCommand Flattening
        {
            // Registers under the name "Flatten Groups", not "Flattening", and uses the same icon
            // file for both image arguments.
            get { return flattening ?? (flattening = new RibbonCommand("Flatten Groups", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Flatten Groups"), WorkspaceCommands.IconsBaseDir + "32/PivotTable-Report.png", WorkspaceCommands.IconsBaseDir + "32/PivotTable-Report.png", Localize.Me("Enable or disable the flattening for the selected Dataview."))); }
        }

        private static RibbonCommand disableAlternateRowHighlighting = null;
        public static RibbonCommand DisableAlternateRowHighlighting
        {
            // Both image arguments use the alternate-cell icon from IconsBaseDir, and a localized
            // description follows.
            get { return disableAlternateRowHighlighting ?? (disableAlternateRowHighlighting = new RibbonCommand("DisableAlternateRowHighlighting", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Disable Alternate Row Highlighting"), WorkspaceCommands.IconsBaseDir + "32/CellAlternate.png", WorkspaceCommands.IconsBaseDir + "32/CellAlternate.png", Localize.Me("Enable or disable alternate row highlighting for the selected Dataview."))); }
        }

        private static RibbonCommand flatHeader = null;
        public static RibbonCommand FlatHeader
        {
            // The label says "Disable 3D Header", and the icon file is the same for both image
            // arguments.
            get { return flatHeader ?? (flatHeader = new RibbonCommand("FlatHeader", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Disable 3D Header"), WorkspaceCommands.IconsBaseDir + "32/Object-3D.png", WorkspaceCommands.IconsBaseDir + "32/Object-3D.png", Localize.Me("Enable or disable the 3D Header for the selected Dataview."))); }
        }
        private static RibbonCommand wrapHeader = null;
        public static RibbonCommand WrapHeader
        {
            // Shares the word-wrap icon with WrapRowHeader. Only the names, labels and
            // descriptions tell the two apart.
            get { return wrapHeader ?? (wrapHeader = new RibbonCommand("WrapHeader", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Wrap Headers"), WorkspaceCommands.IconsBaseDir + "32/WordWrap.png", WorkspaceCommands.IconsBaseDir + "32/WordWrap.png", Localize.Me("Enable or disable the wrapping of the header content for the selected Dataview."))); }
        }

        private static RibbonCommand wrapRowHeader = null;
        public static RibbonCommand WrapRowHeader
        {
            // Same icon file as WrapHeader, with its own name and description.
            get { return wrapRowHeader ?? (wrapRowHeader = new RibbonCommand("WrapRowHeader", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Wrap Row Headers"), WorkspaceCommands.IconsBaseDir + "32/WordWrap.png", WorkspaceCommands.IconsBaseDir + "32/WordWrap.png", Localize.Me("Enable or disable the wrapping of the row headers."))); }
        }

        private static RibbonCommand applyDataViewBrush = null;
        public static RibbonCommand ApplyDataViewBrush
        {
            // Bound by DataViewConfigurator, where its CanExecute and Execute handlers apply a
            // brush to the selected grid part. The (ImageSource)null casts pick the ImageSource
            // overload, so this command has no images.
            get { return applyDataViewBrush ?? (applyDataViewBrush = new RibbonCommand("ApplyDataViewBrush", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Color"), (ImageSource)null, (ImageSource)null, Localize.Me("Set the selected Dataview part to transparent."))); }
        }

        private static RibbonCommand applyDefaultDataViewBrush = null;
        public static RibbonCommand ApplyDefaultDataViewBrush
        {
            // Also bound by DataViewConfigurator, where its handler resets the selected part, or
            // every other part, to default brushes. It shares the label "Color" with
            // ApplyDataViewBrush but adds a shading icon.
            get { return applyDefaultDataViewBrush ?? (applyDefaultDataViewBrush = new RibbonCommand("ApplyDefaultDataViewBrush", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Color"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/Shading16.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/Shading16.png", Localize.Me("Reset the selected Dataview part to default color."))); }
        }
        private static RibbonCommand _ShowEntityNameInGroup = null;
        public static RibbonCommand ShowEntityNameInGroup
        {
            // Plain three-argument command with no icon, built lazily like the rest.
            get { return _ShowEntityNameInGroup ?? (_ShowEntityNameInGroup = new RibbonCommand("ShowEntityNameInGroup", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Show Entity Name In Group Headers"))); }
        }

        private static RibbonCommand _AllowColumnResize = null;
        public static RibbonCommand AllowColumnResize
        {
            // Last command in the class. It follows the same lazy, cached pattern, with a name and
            // label only.
            get { return _AllowColumnResize ?? (_AllowColumnResize = new RibbonCommand("AllowColumnResize", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Allow Column Resize"))); }
        }
    }
}
