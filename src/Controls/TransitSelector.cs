/*
 * Wraps a selector control as a transit selector, together with its serializable configuration.
 * The constructor copies the selector's configuration through the base properties type and marks
 * the control as master when masterObjectGuid equals its ID. The configuration covers the database
 * and entity being selected, the display mode, the active-count label and percentage, orientation,
 * member list options, and separate font and colour settings for the list and the summary.
 */
using System;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardUtilities;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class TransitSelector : TransitToolboxControl
    {
        /// <summary>
        /// The cast holds because the constructor always supplies this configuration type.
        /// </summary>
        public TransitSelectorConfigurationProperties SelectorConfigurationProperties { get { return (TransitSelectorConfigurationProperties)ConfigurationProperties; } }

        public TransitSelector(SelectorControl originalControl, Guid masterObjectGuid) 
            : base(originalControl, masterObjectGuid == originalControl.ID, new TransitSelectorConfigurationProperties(originalControl.SelectorConfigurationProperties))
        {
        }
    }

    /// <summary>
    /// Only the base constructor runs on the source properties, so the fields declared here keep
    /// their defaults until something assigns them.
    /// </summary>
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class TransitSelectorConfigurationProperties : BaseTransitConfigurationProperties
    {
        [DataMember]
        public Boolean ShowCompleteList { get; set; }
        [DataMember]
        public String SelectedDatabase { get; set; }
        [DataMember]
        public Int32 SelectedEntityIdx { get; set; }
        [DataMember]
        public DisplayEnum DisplayModeToUse { get; set; }
        [DataMember]
        public String ActiveCountLabel { get; set; }
        [DataMember]
        public Double ActiveCountPercent { get; set; }
        /// <summary>
        /// Orientation uses the WPF controls enum, so whatever reads this contract must know that
        /// type.
        /// </summary>
        [DataMember]
        public System.Windows.Controls.Orientation Orientation { get; set; }
        [DataMember]
        public Boolean ShowOnlyActiveElements { get; set; }
        [DataMember]
        public String EntityName { get; set; }
        [DataMember]
        public Boolean IsEntityCached { get; set; }
        /// <summary>
        /// Holds the entity members as TransitEntityMember items, each with its display text fixed
        /// when it was created.
        /// </summary>
        [DataMember]
        public List<TransitEntityMember> AllElements { get; set; }
        [DataMember]
        public String ListFontFamily { get; set; }
        [DataMember]
        public Double ListFontSize { get; set; }
        [DataMember]
        public String ListFontStyle { get; set; }
        [DataMember]
        public String ListFontWeight { get; set; }
        [DataMember]
        public String ListForeground { get; set; }
        [DataMember]
        public String SummaryFontFamily { get; set; }
        [DataMember]
        public Double SummaryFontSize { get; set; }
        [DataMember]
        public String SummaryFontStyle { get; set; }
        [DataMember]
        public String SummaryFontWeight { get; set; }
        [DataMember]
        public String SummaryForeground { get; set; }

        /// <summary>
        /// Parameterless constructor leaves every field at its default.
        /// </summary>
        public TransitSelectorConfigurationProperties() { }
        public TransitSelectorConfigurationProperties(SelectorControlConfigurationProperties p) : base(p) { }
    }
}
