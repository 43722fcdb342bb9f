/*
 * Builds data-contract snapshots of button and label settings from the live controls, for
 * serialization. One configuration class serves both kinds: each constructor sets IsLabel, which
 * tells them apart, and turns the foreground brush into an HTML colour string. TransitButton wraps
 * a ButtonControl or LabelControl. It passes the base a flag for whether the control is the master
 * object and copies the control's target screen into GotoScreenGuid.
 */
using System;
using System.Runtime.Serialization;
using System.Windows;
using BoardToolbox;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;
using Procedures;

// ReSharper disable once CheckNamespace
namespace BoardToolbox
{
    /// <summary>
    /// Members marked DataMember are serialized; the unmarked ForegroundHTML is not part of the
    /// contract.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitButtonConfigurationProperties : BaseTransitConfigurationProperties
    {
        [DataMember]
        public bool IsLabel { get; set; }
        [DataMember]
        public string OriginalCaption { get; set; }
        [DataMember]
        public string Caption { get; set; }
        [DataMember]
        public bool IsActionRefresh { get; set; }
        [DataMember]
        public bool IsActionScreen { get; set; }
        [DataMember]
        public bool IsActionProcedure { get; set; }
        [DataMember]
        public bool IsActionSaveATO { get; set; }
        [DataMember]
        public bool IsActionUndoATO { get; set; }
        [DataMember]
        public Guid GotoScreenGuid { get; set; }

        [DataMember]
        public string[] PasswordSerialize { get; set; }

        [DataMember]
        public string ConfirmMessage { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public HorizontalAlignment HAlignment { get; set; }
        [DataMember]
        public VerticalAlignment VAlignment { get; set; }

        [DataMember]
        public string CornerRadius { get; set; }
        
        [DataMember]
        public string BorderThick { get; set; }

       
        [DataMember]
        public CoreProcedure CoreProcedure { get; set; }

        [DataMember]
        public bool PropagateSelect { get; set; }

        [DataMember] 
        public bool IsNavigateToUrl { get; set; }
        [DataMember]
        public string NavigateUrl { get; set; }
        [DataMember] 
        public bool IsEnabled { get; set; }

        [DataMember]
        public string LabelLayout { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so it is filled by the two copying constructors but is not
        /// carried by data-contract serialization.
        /// </summary>
        public string ForegroundHTML { get; set; }
        /// <summary>
        /// Leaves every member at its default, including IsLabel as false.
        /// </summary>
        public TransitButtonConfigurationProperties()
            : base()
        {
        }
        
        /// <summary>
        /// A button source: IsLabel false, and the foreground brush converted to its HTML form.
        /// </summary>
        public TransitButtonConfigurationProperties(ButtonControlConfigurationProperties p) : base(p)
        {
            IsLabel = false;
            ForegroundHTML = HtmlUtils.BrushToHtmlString(p.Foreground);
        }

        /// <summary>
        /// A label source: IsLabel true is the only member that distinguishes it from a button
        /// after conversion.
        /// </summary>
        public TransitButtonConfigurationProperties(LabelControlConfigurationProperties p) : base(p)
        {
            IsLabel = true;
            ForegroundHTML = HtmlUtils.BrushToHtmlString(p.Foreground);
        }
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitButton :  TransitToolboxControl
    {
        /// <summary>
        /// Casts the base ConfigurationProperties, so reading it throws if a different
        /// configuration type was stored.
        /// </summary>
        public TransitButtonConfigurationProperties ButtonConfigurationProperties
        {
            get { return (TransitButtonConfigurationProperties)ConfigurationProperties; }
            set { ConfigurationProperties = value; }
        }
        

        /// <summary>
        /// The master flag is true only when masterObjectGuid equals the control's own ID. The
        /// screen target is copied afterwards, onto the configuration object read back through
        /// ButtonConfigurationProperties.
        /// </summary>
        public TransitButton(ButtonControl originalControl, Guid masterObjectGuid) : base(originalControl, masterObjectGuid == originalControl.ID, new TransitButtonConfigurationProperties(originalControl.ButtonConfigurationProperties))
        {
            ButtonConfigurationProperties.GotoScreenGuid = originalControl.ButtonConfigurationProperties.Screen;
        }
        /// <summary>
        /// Same as the button constructor, but it reads the label's configuration and the label's
        /// screen target.
        /// </summary>
        public TransitButton(LabelControl originalControl, Guid masterObjectGuid) : base(originalControl, masterObjectGuid == originalControl.ID, new TransitButtonConfigurationProperties(originalControl.LabelConfigurationProperties))
        {
            ButtonConfigurationProperties.GotoScreenGuid = originalControl.LabelConfigurationProperties.Screen;
        }
    }
}
