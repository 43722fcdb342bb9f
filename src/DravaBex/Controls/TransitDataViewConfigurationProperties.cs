/*
 * Data-contract form of a data view's configuration, carrying colours as strings and per-block
 * settings in hashtables keyed by block Guid. Only the members marked DataMember take part in data
 * contract serialization. The HTML colour properties have no such mark, so they exist only on the
 * object built by the converting constructor. That constructor calls the base constructor with the
 * source properties and then fills the HTML colours, either from the source brushes when
 * PrintColors is set or from fixed values.
 */
using System;
using System.Runtime.Serialization;

using BoardUtilities;

namespace DravaBex.Controls
{
    using BoardSharedStructures;
    using BoardToolbox.Controls;

    [DataContract (Namespace = ValueStringConstants.DataContractNameSpace)]
    public class TransitDataViewConfigurationProperties: BaseTransitConfigurationProperties
    {
        /// <summary>
        /// The flags below are plain serialised booleans; nothing in this class reads them.
        /// </summary>
        [DataMember]
        public bool CanInsertNewMember
        {
            get;
            set;
        }
        [DataMember]
        public bool AlternateRowHighlightingDisabled
        {
            get;
            set;
        }

        [DataMember]
        public bool FlatHeader
        {
            get;
            set;
        }

        [DataMember]
        public bool FlattenGroups
        {
            get;
            set;
        }

        [DataMember]
        public bool WrapHeaders
        {
            get;
            set;
        }

        [DataMember]
        public bool PrintColors
        {
            get;
            set;
        }

        /// <summary>
        /// Colours are stored as text here so they can be serialised without brush objects.
        /// </summary>
        [DataMember]
        public string CellBackground
        {
            get;
            set;
        }

        [DataMember]
        public string RowSelectorBackground
        {
            get;
            set;
        }

        [DataMember]
        public string HighlightedBackground
        {
            get;
            set;
        }

        [DataMember]
        public string DataEntryGrandTotalForeground { 
            get; 
            set; 
        }

        [DataMember]
        public string GroupByForeground { get; set; }

        [DataMember]
        public string GroupByBackground { get; set; }

        [DataMember]
        public string DataEntryTotalForeground { get; set; }

        [DataMember]
        public string Border { get; set; }

        [DataMember]
        public string HeaderBorder { get; set; }

        [DataMember]
        public string DataEntryCellForeground { get; set; }

        [DataMember]
        public string GridForeground { get; set; }

        [DataMember]
        public string GridBackground { get; set; }

        [DataMember]
        public string EditingEnabledBackground { get; set; }

        [DataMember]
        public string TotalBackground { get; set; }

        [DataMember]
        public string TotalForeground { get; set; }

        [DataMember]
        public string GrandTotalForeground { get; set; }

        [DataMember]
        public string HeaderForeground { get; set; }

        [DataMember]
        public string HeaderBackground { get; set; }

        [DataMember]
        public string GrandTotalBackground { get; set; }

        /// <summary>
        /// Column widths are keyed by Guid, in the same way as the per-block hashtables below.
        /// </summary>
        [DataMember]
        public BoardUtilities.GenericSerializableHashtable<Guid, double> ColWidths { get; set; }

        [DataMember]
        public bool WrapRowHeaders { get; set; }

        [DataMember]
        public int FlattenLevel { get; set; }

        /// <summary>
        /// Each of these hashtables maps a block Guid to one setting for that block's appearance,
        /// drill action or header styling.
        /// </summary>
        [DataMember]
        public GenericSerializableHashtable<Guid, BlockAppearance> BlockAppearences { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, SLDrillDownAction> BlockActions { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, string> BlockHeaderBackground { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, string> BlockHeaderForeground { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, string> BlockHeaderFontFamily { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, double> BlockHeaderFontSize { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, string> BlockHeaderFontWeight { get; set; }

        [DataMember]
        public GenericSerializableHashtable<Guid, string> BlockHeaderFontStyle { get; set; }

        /// <summary>
        /// No DataMember attribute, so these HTML strings are not sent through data contract
        /// serialization.
        /// </summary>
        public string GroupByForegroundHTML { get; set; }
        public string GroupByBackgroundHTML { get; set; }
        public string TotalBackgroundHTML { get; set; }
        public string TotalForegroundHTML { get; set; }
        public string GrandTotalForegroundHTML { get; set; }
        public string HeaderForegroundHTML { get; set; }
        public string HeaderBackgroundHTML { get; set; }
        public string GrandTotalBackgroundHTML { get; set; }

        public TransitDataViewConfigurationProperties() { } // Necessary for Transit Control
        /// <summary>
        /// The serialised properties declared in this class are not assigned in this body; only the
        /// HTML colour strings are.
        /// </summary>
        public TransitDataViewConfigurationProperties(DataViewConfigurationProperties p)
            :
            base(p)
        {
            // Each brush is converted with its own fallback: black for foregrounds, white for
            // backgrounds and light grey for the border.
            if (p.PrintColors)
            {
                this.GroupByForegroundHTML = HtmlUtils.BrushToHtmlString(p.GroupByForeground, "#000000", false);
                this.GroupByBackgroundHTML = HtmlUtils.BrushToHtmlString(p.GroupByBackground, "#FFFFFF", false);
                this.BorderHTML = HtmlUtils.BrushToHtmlString(p.Border, "#D3D3D3", false);
                this.TotalBackgroundHTML = HtmlUtils.BrushToHtmlString(p.TotalBackground, "#FFFFFF", false);
                this.TotalForegroundHTML = HtmlUtils.BrushToHtmlString(p.Foreground, "#000000", false);
                this.GrandTotalBackgroundHTML = HtmlUtils.BrushToHtmlString(p.GrandTotalBackground, "#FFFFFF", false);
                this.GrandTotalForegroundHTML = HtmlUtils.BrushToHtmlString(p.GrandTotalForeground, "#000000", false);
                this.HeaderForegroundHTML = HtmlUtils.BrushToHtmlString(p.HeaderForeground,        "#000000", false);
                this.HeaderBackgroundHTML = HtmlUtils.BrushToHtmlString(p.HeaderBackground,        "#FFFFFF", false);
            }
            else
            {
                // With PrintColors off, fixed colours are used: black text, light grey group-by
                // and header backgrounds, white total backgrounds and a black border.
                this.GroupByForegroundHTML = "#000000";
                this.GroupByBackgroundHTML = "#D3D3D3";
                this.BorderHTML = "#000000";
                this.TotalBackgroundHTML = "#FFFFFF";
                this.TotalForegroundHTML = "#000000";
                this.GrandTotalBackgroundHTML = "#FFFFFF";
                this.GrandTotalForegroundHTML = "#000000";
                this.HeaderForegroundHTML = "#000000";
                this.HeaderBackgroundHTML = "#D3D3D3";
            }
        }
    }
}
