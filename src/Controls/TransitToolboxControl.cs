/*
 * Declares data contract types that carry pager and tuner settings, ATO configurations, on-screen
 * tuner values and entity member ids for serialization. TransitPagerConfigurationProperties holds
 * the serialized settings and is built from either a pager or a tuner configuration through its
 * base class. SilverlightTunerConfigurationProperties and TransitTuner wrap a TunerControl, so its
 * settings can be read back under the tuner type. SilverlightATOConfiguration also offers a lookup
 * by Idx over a list of such entries.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using BoardSharedStructures;
using BoardUtilities;
using INTRA=Infragistics.Windows.DataPresenter;
using DTE=Telerik.Windows.Documents.FormatProviders;
using System.Runtime.Serialization;
using BoardToolbox.Controls;
using BoardClientLibrary;
using Procedures;


namespace BoardToolbox.Controls
{
    /// <summary>
    /// Only members marked DataMember are serialized; the constructors add no logic and pass their
    /// source settings on to the base class.
    /// </summary>
    [DataContract (Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitPagerConfigurationProperties : BaseTransitConfigurationProperties
    {
        [DataMember]
        public PagerTriggerCoreProcedure OnSelectCoreProcedure{ get; set; }
      [DataMember]
        public string SelectedDatabase { get; set; }
        [DataMember]
        public int SelectedEntityIdx { get; set; }
        [DataMember]
        public bool MultiElement { get; set; }
        [DataMember]
        public DynabarPeriodOptionsEnum PeriodOption { get; set; }
        [DataMember]
        public bool NoAll { get; set; }
        [DataMember]
        public bool ShowDbName { get; set; }
        [DataMember]
        public bool ShowEntityName { get; set; }
        [DataMember]
        public bool ShowNavigation { get; set; }
        [DataMember]
        public string DescriptionLabel { get; set; }
        [DataMember]
        public string ActiveCountLabel { get; set; }
        [DataMember]
        public string EntityName { get; set; }
        [DataMember]
        public DisplayEnum DisplayModeToUse { get; set; }
        [DataMember]
        public bool IsEntityCached { get; set; }
        [DataMember]
        public List<TransitEntityMember> AllElements { get; set; }
        [DataMember]
        public TransitEntityMember SingleSelectedElement { get; set; }
        [DataMember]
        public List<int> SelectedElements { get; set; }

        [DataMember]
        public List<SilverlightATOConfiguration> Configurations { get; set; }

        public TransitPagerConfigurationProperties() : base()
        {
        }
        public TransitPagerConfigurationProperties(PagerControlConfigurationProperties p) : base(p)
        {
        }
        public TransitPagerConfigurationProperties(TunerControlConfigurationProperties p) : base(p)
        {
        }
    }


    /// <summary>
    /// Adds no members; TransitTuner casts its ConfigurationProperties to this type.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    class SilverlightTunerConfigurationProperties : TransitPagerConfigurationProperties
    {
        public SilverlightTunerConfigurationProperties(TunerControlConfigurationProperties p)
            : base(p)
        {
        }
    }


    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    class TransitTuner : TransitToolboxControl
    {
        /// <summary>
        /// The cast matches the constructor, which passes a new instance of this type to the base.
        /// </summary>
        public SilverlightTunerConfigurationProperties TunerConfigurationProperties
        {
            get { return (SilverlightTunerConfigurationProperties)ConfigurationProperties; }
        }
        /// <summary>
        /// Passes true to the base when masterObjectGuid equals the control's ID, together with a
        /// new tuner settings object built from the control's TunerConfigurationProperties.
        /// </summary>
        public TransitTuner(TunerControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID), new SilverlightTunerConfigurationProperties(originalControl.TunerConfigurationProperties))
        {
        }
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class SilverlightATOConfiguration
    {
        [DataMember]
        public int Idx { get; set; }
        [DataMember]
        public bool Incremental { get; set; }
        [DataMember]
        public bool Insert { get; set; }
        [DataMember]
        public bool Visibility { get; set; }
        [DataMember]
        public bool DescriptionEnabled { get; set; }
        [DataMember]
        public int DefaultElementIdx { get; set; }
        [DataMember]
        public int DescWidth { get; set; }

        public SilverlightATOConfiguration()
        {
        }

        /// <summary>
        /// Returns the position of the first entry whose Idx matches, or -1 when none does or the
        /// list is empty; for Idx 7 over entries with Idx 3, 7, 7 it returns 1. A null list throws
        /// at list.Count.
        /// </summary>
        public static int Contains(int Idx, List<SilverlightATOConfiguration> list)
        {
            Boolean found = false;
            int pos = 0;
            for (pos = 0; pos < list.Count; pos++)
            {
                if (list[pos].Idx == Idx)
                {
                    found = true;
                    break;
                }
            }
            // pos keeps the index where the loop broke; without the found flag it would hold
            // list.Count after a full scan.
            if (found)
                return pos;
            return -1;
        }
    }

    /// <summary>
    /// Tuners maps each Guid key to a double, and LastClickedTuner holds a single Guid.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class SilverlightTunersOnScreen
    {
        [DataMember]
        public BoardUtilities.GenericSerializableHashtable<Guid, double> Tuners { get; set; }
        [DataMember]
        public Guid LastClickedTuner { get; set; }

        public SilverlightTunersOnScreen()
        {
        }
    }

    /// <summary>
    /// Pairs an entity index with an element index; the base() call goes to object and does
    /// nothing.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class SLMemberEntityID
    {
        [DataMember]
        public int EntityIdx { get; set; }
        [DataMember]
        public int ElementIdx { get; set; }
        public SLMemberEntityID()
            : base()
        {
        }
    }
}
