/*
 * Defines the serializable transfer form of a treemap control and of its configuration, so both
 * can be sent as data contracts. TransitTreemap hands the source control, a master flag and a
 * converted configuration to its base class, and it carries block GUID lists and selections as
 * contract members. TransitTreemapConfigurationProperties holds text styling for three tiers:
 * cells, top groups and groups.
 */
using BoardSilverlightSharedStructures;
using BoardUtilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// DataContractSerializer matches elements by this contract namespace, so the sender and the
    /// receiver must declare the same one for members to round-trip.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitTreemap : TransitToolboxControl, ITransitToolboxControlWithLayout
    {
        #region Properties

        /// <summary>
        /// Both GUID lists and both selected GUIDs are contract members; because the constructor
        /// body is empty, their values come from the base constructor or from later assignment.
        /// </summary>
        [DataMember]
        public List<Guid> ValueBlocksGuids;

        [DataMember]
        public List<Guid> ColorBlocksGuids;

        [DataMember]
        public Guid SelectedValueBlockGuid;

        [DataMember]
        public Guid SelectedColorBlockGuid;

        /// <summary>
        /// This has no DataMember attribute, so it is left out when the contract is serialized and
        /// is null after deserialization unless it is set again.
        /// </summary>
        public CompressedDataTable CompressedDataTable { get; set; }

        #endregion

        /// <summary>
        /// The base receives true only when masterObjectGuid equals the treemap's own ID; for
        /// example, passing Guid.Empty with a treemap whose ID is non-empty gives false.
        /// </summary>
        public TransitTreemap(TreemapControl originalTreemap, Guid masterObjectGuid) : base(originalTreemap, masterObjectGuid == originalTreemap.ID, new TransitTreemapConfigurationProperties(originalTreemap.TreemapConfigurationProperties))
        {
        }
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitTreemapConfigurationProperties : BaseTransitConfigurationProperties
    {
        [DataMember]
        public String ColorBrush
        {
            get;
            set;
        }

        [DataMember]
        public String CellsFontFamily
        {
            get;
            set;
        }

        /// <summary>
        /// Font sizes are doubles, while every other style value in this class is kept as a string.
        /// </summary>
        [DataMember]
        public double CellsFontSize
        {
            get;
            set;
        }

        [DataMember]
        public String CellsFontStyle
        {
            get;
            set;
        }

        [DataMember]
        public String CellsFontWeight
        {
            get;
            set;
        }

        [DataMember]
        public String CellsForeground
        {
            get;
            set;
        }

        [DataMember]
        public String TopGroupsFontFamily
        {
            get;
            set;
        }

        [DataMember]
        public double TopGroupsFontSize
        {
            get;
            set;
        }

        [DataMember]
        public String TopGroupsFontStyle
        {
            get;
            set;
        }

        [DataMember]
        public String TopGroupsFontWeight
        {
            get;
            set;
        }

        [DataMember]
        public String TopGroupsForeground
        {
            get;
            set;
        }

        [DataMember]
        public String GroupsFontFamily
        {
            get;
            set;
        }

        [DataMember]
        public double GroupsFontSize
        {
            get;
            set;
        }

        [DataMember]
        public String GroupsFontStyle
        {
            get;
            set;
        }

        [DataMember]
        public String GroupsFontWeight
        {
            get;
            set;
        }

        [DataMember]
        public String GroupsForeground
        {
            get;
            set;
        }

        public TransitTreemapConfigurationProperties()
        {
        }

        public TransitTreemapConfigurationProperties(TreemapControlConfigurationProperties configurationProperties) : base(configurationProperties)
        {
        }
    }
}
