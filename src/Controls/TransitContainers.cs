/*
 * Wraps board container controls in serializable transit objects. Each subclass decides whether
 * its control is the master by comparing the control's ID with a master Guid. TransitContainer
 * stores that flag and the control's active state, and builds base configuration properties from
 * the control. Subclasses add the few settings specific to tab, transition and composite
 * containers. The two composite subclasses can also rebuild a live composite container from their
 * stored Model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BoardToolbox.Controls;
using BoardUtilities;
using BoardSharedStructures;
using System.Runtime.Serialization;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// ControlList and other references are typed as base classes, so each concrete subtype must be
    /// listed as a known type. The data contract serializer rejects a subtype it does not know.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    [KnownType(typeof(TransitCanvas))]
    [KnownType(typeof(TransitTransitionContainer))]
    [KnownType(typeof(TransitBookContainer))]
    [KnownType(typeof(TransitCompositeContainerBase))]
    [KnownType(typeof(TransitStackPanel))]
    [KnownType(typeof(TransitCarousel))]
    [KnownType(typeof(TransitTabContainer))]
    public class TransitContainer : TransitToolboxControl       
    {
        /// <summary>
        /// Child controls; none of the constructors in this file fill it, so it holds whatever the
        /// caller assigns.
        /// </summary>
        [DataMemberAttribute]
        public List<TransitToolboxControl> ControlList { get; set; }

        [DataMemberAttribute]
        public Boolean IsAtoActive { get; set; }

        /// <summary>
        /// Each subclass computes isMaster as an ID match between the control and the master Guid.
        /// </summary>
        public TransitContainer(BoardToolboxControl originalControl, Boolean isMaster)
            : base(originalControl, isMaster, new BaseTransitConfigurationProperties(originalControl.ConfigurationProperties))
        {
            // IsAtoActive stays false for controls that are not a BoardBaseContainerControl.
            if (originalControl is BoardBaseContainerControl)
            {
                IsAtoActive = (originalControl as BoardBaseContainerControl).IsActive;
            }
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitBookContainer : TransitContainer      
    {
        public TransitBookContainer(BoardBookControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID))
        {
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitTabContainer : TransitContainer
    {
        /// <summary>
        /// Accepts any BoardToolboxControl, unlike the sibling classes, and swaps in the tab
        /// colours only when the control is a BoardTabControl. The swap runs after the base
        /// constructor has built ConfigurationProperties.
        /// </summary>
        public TransitTabContainer(BoardToolboxControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (originalControl.ID == masterObjectGuid))
        {
            // The tab-specific colours replace the generic Background and Foreground.
            if (originalControl is BoardTabControl)
            {
                // resetto altrimenti verrebbero utlizzate le proprietà di default di toolbox 
                this.ConfigurationProperties.Background = this.ConfigurationProperties.TabBackground;
                this.ConfigurationProperties.Foreground = this.ConfigurationProperties.TabForeground;
            }
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitStackPanel : TransitContainer
    {
        /// <summary>
        /// Not set by the constructor, so it keeps its default unless assigned later.
        /// </summary>
        [DataMemberAttribute]
        public TransitStackPanelOrientation Orientation { get; set; }

        public TransitStackPanel(BoardUniformPanel originalControl, Guid masterObjectGuid)
            : base(originalControl, (originalControl.ID == masterObjectGuid))
        {
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitCarousel : TransitContainer
    {
        public TransitCarousel(CarouselControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID))
        {
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitCanvas : TransitContainer
    {
        public TransitCanvas(BoardCoordinatesContainerControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID))
        {
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitTransitionContainer : TransitContainer       
    {
        [DataMemberAttribute]
        public HorizontalAlign HorizontalAlign { get; set; }

        [DataMemberAttribute]
        public VerticalAlignmentType VerticalAlign { get; set; }

        /// <summary>
        /// A public field rather than a property; DataMember serializes it all the same.
        /// </summary>
        [DataMemberAttribute]
        public TransformsEffectType TransformsEffect;

        public TransitTransitionContainer(TransitionContainerControl originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID))
        {
            // The effect and both alignments are copied from the control's own configuration
            // properties, which are fetched once for each value.
            this.TransformsEffect = originalControl.GetConfigurationProperties().TransformsEffect;
            this.HorizontalAlign = originalControl.GetConfigurationProperties().HorizontalAlign;
            this.VerticalAlign = originalControl.GetConfigurationProperties().VerticalAlign;
        }
    }

   
    /// <summary>
    /// Lists the two composite subclasses as known types, so either can be serialized where this
    /// base type is declared.
    /// </summary>
    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    [KnownType(typeof(TransitCompositeContainerWithDataviewMaster))]
    [KnownType(typeof(TransitCompositeContainerWithDataviewSlave))]
    public class TransitCompositeContainerBase : TransitContainer
    {
        /// <summary>
        /// ChangingState and OriginalControlID are not set by the constructor.
        /// </summary>
        [DataMemberAttribute]
        public CompositeContainerStates ChangingState { get; set; }

        [DataMemberAttribute]
        public Guid OriginalControlID { get; set; }

        [DataMemberAttribute]
        public CompositeContainerBaseModel Model { get; set; }

        public TransitCompositeContainerBase(CompositeContainerBase originalControl, Guid masterObjectGuid)
            : base(originalControl, (masterObjectGuid == originalControl.ID))
        {
            this.Model = originalControl.Model;
        }
    }

    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitCompositeContainerWithDataviewMaster : TransitCompositeContainerBase, ICompositeContainerTypeGetter
    {
        public TransitCompositeContainerWithDataviewMaster(CompositeContainerBase originalControl, Guid masterObjectGuid)
            : base(originalControl, masterObjectGuid)
        {
        }

        /// <summary>
        /// Rebuilds a live master composite container under masterControl, titled from the stored
        /// Model and given that Model. Model must be non-null, since its Title is read first.
        /// </summary>
        public CompositeContainerBase GetOriginalObject(BoardToolboxControlWithLayout masterControl)
        {
            return new CompositeContainerWithDataviewMaster(masterControl, this.Model.Title) { Model = this.Model };
        }
    }


    [DataContractAttribute(Namespace = "http://schemas.example/Schemas/")]
    public class TransitCompositeContainerWithDataviewSlave : TransitCompositeContainerBase, ICompositeContainerTypeGetter
    {
        public TransitCompositeContainerWithDataviewSlave(CompositeContainerBase originalControl, Guid masterObjectGuid)
            : base(originalControl, masterObjectGuid)
        {
        }

        /// <summary>
        /// Same as the master variant, but builds the slave container.
        /// </summary>
        public CompositeContainerBase GetOriginalObject(BoardToolboxControlWithLayout masterControl)
        {
            return new CompositeContainerWithDataviewSlave(masterControl, this.Model.Title) { Model = this.Model };
        }
    }

}
