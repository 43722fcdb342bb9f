/*
 * Wraps a pager control or a tuner control as a transit pager. Both constructors copy the source
 * configuration into pager properties and pass a flag that is true when masterObjectGuid equals
 * the source ID.
 */
using System;
using BoardSharedStructures;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class TransitPager : TransitToolboxControl
    {
        /// <summary>
        /// The cast holds because both constructors supply this configuration type.
        /// </summary>
        public TransitPagerConfigurationProperties PagerConfigurationProperties { get { return (TransitPagerConfigurationProperties)ConfigurationProperties; } }

        public TransitPager(PagerControl originalControl, Guid masterObjectGuid)
            : base(originalControl, masterObjectGuid == originalControl.ID, new TransitPagerConfigurationProperties(originalControl.PagerConfigurationProperties))
        {
        }
        /// <summary>
        /// A tuner's configuration is copied into the same pager properties type, so both sources
        /// produce the same transit form.
        /// </summary>
        public TransitPager(TunerControl originalControl, Guid masterObjectGuid)
            : base(originalControl, masterObjectGuid == originalControl.ID, new TransitPagerConfigurationProperties(originalControl.TunerConfigurationProperties))
        {
        }
    }
}
