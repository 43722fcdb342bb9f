/*
 * Image controls are turned into data-contract transit objects built from an existing toolbox
 * control. The abstract base registers both concrete subclasses as known types, tells its base
 * whether the source control is the master object, and gives each new instance its own ImageID.
 * The plain image control adds a compressed data table and a serialized list of clickable
 * sections, while the scrollable one adds nothing.
 */
using BoardSharedStructures.BoardBaseClasses;
using BoardSilverlightSharedStructures;
using BoardUILibrary;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Documents;

namespace BoardToolbox.Controls
{
    [KnownType(typeof(TransitScrollableImageControl))]
    [KnownType(typeof(TransitImageControl))]

    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public abstract class AbstractTransitImageControl : TransitToolboxControl
    {
        [DataMember]
        public Guid ImageID { get; set; }

        [DataMember]
        public int ImageWidht { get; set; }

        [DataMember]
        public int ImageHeight { get; set; }

        /// <summary>
        /// The base gets true only when masterObjectGuid equals originalControl.ID; a null
        /// originalControl throws before any state is set.
        /// </summary>
        public AbstractTransitImageControl(BoardToolboxControl originalControl,
                                         Guid masterObjectGuid, BaseTransitConfigurationProperties newConfigurationProperties)
            : base(originalControl, masterObjectGuid == originalControl.ID, newConfigurationProperties)
        {
            // A fresh Guid on every construction, so two transit copies of the same control never
            // share an ImageID.
            this.ImageID = Guid.NewGuid();
        }
    }

    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitImageControl : AbstractTransitImageControl, ITransitToolboxControlWithLayout
    {
        /// <summary>
        /// This property has no DataMember, so it is not part of the data contract and is dropped
        /// by data-contract serialization.
        /// </summary>
        public CompressedDataTable CompressedDataTable { get; set; }

        [DataMember]
        public List<ClickableSection> ClickableSections { get; set; }


        public TransitImageControl(BoardToolboxControl originalControl,
                                         Guid masterObjectGuid) :
            base(originalControl, masterObjectGuid, new BaseTransitConfigurationProperties(originalControl.ConfigurationProperties))
        {
        }
    }

    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitScrollableImageControl : AbstractTransitImageControl
    {

        public TransitScrollableImageControl(BoardToolboxControl originalControl,
                                         Guid masterObjectGuid) :
            base(originalControl, masterObjectGuid, new BaseTransitConfigurationProperties(originalControl.ConfigurationProperties))
        { }
    }
}
