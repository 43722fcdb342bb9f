/*
 * Turns a data view control into a serializable transit form. The constructor takes a copy of the
 * configuration and rebuilds its column widths keyed by Guid. It then walks each block of the
 * source layout to gather header formatting, appearances and drill-down actions into tables keyed
 * by block Guid, and sets DataEntryEnabled if any block allows changes. CreateNew builds a
 * temporary data view from a layout and a response, runs the constructor on it, and fills the
 * table data through DataTableUtils. The cart subclass always uses the new data view mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BoardSharedStructures;
using System.Runtime.Serialization;
using BoardServerInterface;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class TransitDataView : TransitToolboxControl, ITransitToolboxControlWithLayout
    {
        public BoardSilverlightSharedStructures.CompressedDataTable CompressedDataTable { get; set; }
        /// <summary>
        /// Casts the base configuration, which the constructor always supplies as this type.
        /// </summary>
        public TransitDataViewConfigurationProperties DataViewConfigurationProperties { get { return (TransitDataViewConfigurationProperties)ConfigurationProperties; } }

        [DataMember]
        public Boolean DataEntryEnabled { get; set; }

        [DataMember]
        public Boolean IsNewDXDataView { get; set; }

        public TransitDataView(BoardToolboxControlWithLayout originalDataView, DataViewConfigurationProperties properties, Guid masterObjectGuid, Boolean isNewDXDataView)
            : base(originalDataView, masterObjectGuid == originalDataView.ID, new TransitDataViewConfigurationProperties(properties))
        {
            this.IsNewDXDataView = isNewDXDataView;
            // The width table is always created, even when the source has no widths, so it is
            // never null after construction.
            DataViewConfigurationProperties.ColWidths = new BoardUtilities.GenericSerializableHashtable<Guid, Double>();
            if (properties.ColumnsWidths != null)
                foreach (String s in properties.ColumnsWidths.Keys)
                {
                    // new Guid throws FormatException when a key is not a GUID string.
                    Guid g = new Guid(s);
                    if (properties.ColumnsWidths.ContainsKey(g))
                        DataViewConfigurationProperties.ColWidths.Add(g, properties.ColumnsWidths[g]);
                }

            // These tables are created empty before the block loop, so they exist even when the
            // layout has no blocks.
            DataViewConfigurationProperties.BlockAppearences = new BoardUtilities.GenericSerializableHashtable<Guid, BlockAppearance>();
            DataViewConfigurationProperties.BlockActions = new BoardUtilities.GenericSerializableHashtable<Guid, SLDrillDownAction>();

            DataViewConfigurationProperties.BlockHeaderBackground = new BoardUtilities.GenericSerializableHashtable<Guid, string>();
            DataViewConfigurationProperties.BlockHeaderFontFamily = new BoardUtilities.GenericSerializableHashtable<Guid, string>();
            DataViewConfigurationProperties.BlockHeaderFontSize = new BoardUtilities.GenericSerializableHashtable<Guid, double>();
            DataViewConfigurationProperties.BlockHeaderFontWeight = new BoardUtilities.GenericSerializableHashtable<Guid, string>();
            DataViewConfigurationProperties.BlockHeaderFontStyle = new BoardUtilities.GenericSerializableHashtable<Guid, string>();
            DataViewConfigurationProperties.BlockHeaderForeground = new BoardUtilities.GenericSerializableHashtable<Guid, string>();
            DataViewLayout sourceLayout = originalDataView.Layout as DataViewLayout;
            if (sourceLayout != null && sourceLayout.CoreLayout != null && sourceLayout.CoreLayout.Blocks != null)
            {
                foreach (Guid guid in sourceLayout.CoreLayout.Blocks.Keys)
                {
                    // Header formatting is read only for blocks that have both a block format and
                    // a label format; other blocks add nothing to these tables.
                    if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat != null &&
                        sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat != null)
                    {
                        if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.BackgroundSerialize != null)
                            DataViewConfigurationProperties.BlockHeaderBackground.Add(guid, sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.Background.ToString());
                        if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.FontFamilySerialize != null)
                            DataViewConfigurationProperties.BlockHeaderFontFamily.Add(guid, sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.FontFamily.ToString());

                        // Font size is stored for every such block, while the other header values
                        // are stored only when set. A block that is neither bold nor italic has no
                        // weight or style entry at all.
                        DataViewConfigurationProperties.BlockHeaderFontSize.Add(guid, sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.FontSize);
                        if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.IsBold)
                            DataViewConfigurationProperties.BlockHeaderFontWeight.Add(guid, "Bold");
                        if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.IsItalic)
                            DataViewConfigurationProperties.BlockHeaderFontStyle.Add(guid, "Italic");
                        if (sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.ForegroundSerialize != null)
                            DataViewConfigurationProperties.BlockHeaderForeground.Add(guid, sourceLayout.CoreLayout.Blocks[guid].BlockFormat.LabelFormat.Foreground.ToString());
                    }

                    // Appearances and actions are copied only for blocks present in the core
                    // layout, so entries for other Guids are dropped.
                    if (sourceLayout.BlocksAppearance != null && sourceLayout.BlocksAppearance.ContainsKey(guid))
                        DataViewConfigurationProperties.BlockAppearences.Add(guid, sourceLayout.BlocksAppearance[guid]);

                    if (sourceLayout.BlocksActions != null && sourceLayout.BlocksActions.ContainsKey(guid))
                        DataViewConfigurationProperties.BlockActions.Add(guid, new SLDrillDownAction(0, sourceLayout.BlocksActions[guid]));
                }
            }
            // True when at least one block has AllowChanges set, and false when there is no layout
            // or core layout.
            this.DataEntryEnabled = originalDataView.Layout != null && originalDataView.Layout.CoreLayout != null && originalDataView.Layout.CoreLayout.Blocks.Values.FirstOrDefault(b => b.AllowChanges) != null;
        }

        /// <summary>
        /// Builds a temporary data view only to reuse the constructor and the table-filling code,
        /// then returns the transit object and discards the view.
        /// </summary>
        public static TransitDataView CreateNew(CoreLayout coreLayout, LayoutResponse response, DataViewConfigurationProperties configurationProperties,
            RowFormatterSettings rowFormatterSettings, ClientFilters clientFilters, List<Int32> ATOtuners, DataViewLayout originalLayout)
        {
            DXGrid.DXDataViewControl dataView = new DXGrid.DXDataViewControl();
            // Actions and appearances come from originalLayout when one is given, and are null
            // otherwise.
            dataView.Layout = new DataViewLayout { CoreLayout = coreLayout, BlocksActions = originalLayout != null ? originalLayout.BlocksActions : null, BlocksAppearance = originalLayout != null ? originalLayout.BlocksAppearance : null };
            dataView.Result = response;
            // A null configuration is replaced by a default one, so the constructor always gets
            // properties to copy.
            dataView.ConfigurationProperties = configurationProperties ?? new DataViewConfigurationProperties();
            // Guid.Empty as the master id makes the master flag false, unless the new view's own
            // ID is also empty.
            TransitDataView td = new TransitDataView(dataView, dataView.DataViewConfigurationProperties, Guid.Empty, true);

            // Falls back to the view's own row formatter settings when none are passed in.
            DataTableUtils.FillDataTable(td, dataView.Layout, dataView.Result, dataView.DataViewConfigurationProperties,
                rowFormatterSettings ?? dataView.RowFormatterSettings, true,
                dataView.GetLastLayoutAnalysis(clientFilters), false, clientFilters, ATOtuners);

            return td;
        }

        /// <summary>
        /// Private parameterless constructor passing nulls to the base, so outside code has to use
        /// the public constructor or CreateNew.
        /// </summary>
        private TransitDataView() : base(null, false, null) { }
    }

    /// <summary>
    /// Always passes true for the new data view flag.
    /// </summary>
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class CartMasterTransitDataView : TransitDataView
    {
        public CartMasterTransitDataView(BoardToolboxControlWithLayout originalDataView, DataViewConfigurationProperties properties, Guid masterObjectGuid)
            : base(originalDataView, properties, masterObjectGuid, true)
        {
        }
    }

}
