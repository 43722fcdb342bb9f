/*
 * Turns live board controls into serializable snapshots: TransitToolboxControl records a control's
 * title, rotation, layout and drill-down actions, while BaseTransitConfigurationProperties copies
 * its visual settings by reflection and turns brushes into strings. The heatmap and map subclasses
 * build their matching configuration object inside the base-constructor call. That object
 * therefore exists before TransitToolboxControl stamps the control ID and master flag into it.
 * KnownType attributes let the data contract serializer accept these subclasses wherever a base
 * type is declared. Position, size, GUIDs and data payloads are not set by these constructors and
 * stay at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using BoardUtilities;
using BoardClientLibrary;
using BoardBaseClasses;
using BoardSilverlightSharedStructures;
using System.Windows.Markup;
using Telerik.Windows.Controls.Map;


using System.Reflection;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    ///<summary>
    /// Generic TransitToolboxControl. Should be overridden for each type of control
    ///</summary>
    [KnownType(typeof(TransitContainer))]
    [KnownType(typeof(TransitChart))]
    [KnownType(typeof(TransitNewChart))]
    [KnownType(typeof(TransitHeatmap))]
    [KnownType(typeof(TransitNavigation))]
    [KnownType(typeof(TransitPager))]
    [KnownType(typeof(TransitSelector))]
    [KnownType(typeof(TransitMap))]
    [KnownType(typeof(AbstractTransitImageControl))]
    [KnownType(typeof(TransitDataView))]
    [KnownType(typeof(TransitButton))]
    [KnownType(typeof(TransitTreemap))]
    [KnownType(typeof(TransitTuner))]
    [KnownType(typeof(CartMasterTransitDataView))]
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitToolboxControl
    {

        [DataMember]
        public byte[] CompressedData { get; set; }

        [DataMember]
        public bool[] EditableColumns { get; set; }

        /// <summary>
        /// Assigned before the null check on the source control, so a snapshot built from a null
        /// control still carries the configuration it was given; TransitMap reads it back through a
        /// cast.
        /// </summary>
        [DataMember]
        public virtual BaseTransitConfigurationProperties ConfigurationProperties { get; set; }

        /// <summary>
        /// Not set by the constructor; stays Guid.Empty until assigned.
        /// </summary>
        [DataMember]
        public Guid objectGuid { get; set; }

        [DataMember]
        public bool isTemporaryPlaceholder { get; set; }

        /// <summary>
        /// Filled only when the source has a layout with a non-null CoreLayout; otherwise it stays
        /// null and isLayoutExecutable stays false.
        /// </summary>
        [DataMember]
        public CoreLayout coreLayout { get; set; }

        [DataMember]
        public bool isLayoutExecutable { get; set; }

        /// <summary>
        /// Position, size and tab header are not set by the constructor and start at 0 or null.
        /// </summary>
        [DataMember]
        public double xPosition { get; set; }

        [DataMember]
        public double yPosition { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public string TabHeader { get; set; }

        [DataMember]
        public double RotationAngle { get; set; }

        [DataMember]
        public string ToStringTitle { get; set; }

        /// <summary>
        /// Copies the source control's identity, rotation and layout data into this snapshot. The
        /// derived classes pass isMaster as masterObjectGuid == control.ID, so a heatmap whose ID
        /// equals the master GUID gets IsMaster true, and every other one gets false.
        /// </summary>
        public TransitToolboxControl(BoardToolboxControl originalControl, bool isMaster, BaseTransitConfigurationProperties newConfigurationProperties)
        {
            this.ConfigurationProperties = newConfigurationProperties;
            // A null control ends construction here, leaving every member but
            // ConfigurationProperties at its default.
            if (originalControl == null)
            {
                return;
            }
            if (this.ConfigurationProperties != null)
            {
                // Only done when a configuration object was supplied; with null, the ID and master
                // flag are not recorded anywhere in the snapshot.
                this.ConfigurationProperties.ID = originalControl.ID;
                this.ConfigurationProperties.IsMaster = isMaster;
            }

            // ToString and rotation are read once, so later changes to the control are not
            // reflected in the snapshot.
            this.ToStringTitle = originalControl.ToString();
            this.RotationAngle = originalControl.GetActiveRotation();
            // Layout and drill-down data come only from controls that carry a layout.
            if (originalControl is BoardToolboxControlWithLayout)
            {
                var controlWithLayout = (BoardToolboxControlWithLayout)originalControl;
                if (controlWithLayout.Layout != null && controlWithLayout.Layout.CoreLayout != null)
                {
                    this.coreLayout = controlWithLayout.Layout.CoreLayout;
                    this.isLayoutExecutable = LayoutUtilities.IsExecutable(controlWithLayout.Layout);
                }
                // A missing or empty drill-down collection leaves DrillDownActions untouched
                // rather than setting an empty list.
                if (controlWithLayout.Layout != null && controlWithLayout.Layout.DrillDownActions != null && controlWithLayout.Layout.DrillDownActions.Count > 0)
                {
                    if (this.ConfigurationProperties != null)
                    {
                        // Any list already present is replaced. Each key of the underlying data is
                        // paired with its entry, which must be an AbstractDrillDownAction or the
                        // cast throws.
                        this.ConfigurationProperties.DrillDownActions = new List<SLDrillDownAction>();
                        foreach (object k in controlWithLayout.Layout.DrillDownActions.data.Keys)
                        {
                            this.ConfigurationProperties.DrillDownActions.Add(new SLDrillDownAction(k, (AbstractDrillDownAction)controlWithLayout.Layout.DrillDownActions.data[k]));
                        }
                    }
                }
            }
        }

        TransitToolboxControl() { }
    }

    /// <summary>
    /// The KnownType list lets a property typed as this base, such as ConfigurationProperties,
    /// carry any of the listed subclasses through serialization.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    [KnownType(typeof(TransitChartConfigurationProperties))]
    [KnownType(typeof(TransitHeatmapConfigurationProperties))]
    [KnownType(typeof(TransitTreemapConfigurationProperties))]
    [KnownType(typeof(TransitNewChartConfigurationProperties))]
    [KnownType(typeof(TransitNavigationConfigurationProperties))]
    [KnownType(typeof(TransitPagerConfigurationProperties))]
    [KnownType(typeof(TransitSelectorConfigurationProperties))]
    [KnownType(typeof(TransitMapConfigurationProperties))]
    [KnownType(typeof(TransitDataViewConfigurationProperties))]
    [KnownType(typeof(TransitButtonConfigurationProperties))]
    [KnownType(typeof(SilverlightTunerConfigurationProperties))]
    public class BaseTransitConfigurationProperties
    {

        [DataMember]
        public Guid ID { get; set; }

        [DataMember]
        public string Background { get; set; }

        [DataMember]
        public Guid BackgroundImageId { get; set; }

        [DataMember]
        public string BackgroundImagePath { get; set; }

        /// <summary>
        /// Like the image ID and path, set only when the source background is an ImageBrush.
        /// </summary>
        [DataMember]
        public Stretch BackgroundImageStretchOption { get; set; }

        [DataMember]
        public string BorderBrush { get; set; }

        [DataMember]
        public string Annotation { get; set; }

        [DataMember]
        public string ToolTip { get; set; }

        [DataMember]
        public bool IsMaster { get; set; }

        /// <summary>
        /// Filled by the TransitToolboxControl constructor from the control's layout.
        /// </summary>
        [DataMember]
        public List<SLDrillDownAction> DrillDownActions { get; set; }

        [DataMember]
        public string FontFamily { get; set; }

        [DataMember]
        public string FontStyle { get; set; }

        [DataMember]
        public string FontWeight { get; set; }

        [DataMember]
        public string Foreground { get; set; }

        /// <summary>
        /// The reflection copy in the constructor below turns a null, NaN or zero source value into
        /// 12.
        /// </summary>
        [DataMember]
        public double FontSize { get; set; }

        [DataMember]
        public Thickness BorderThickness { get; set; }

        [DataMember]
        public bool IsTransparent { get; set; }

        [DataMember]
        public double TransparencyAlpha { get; set; }

        [DataMember]
        public bool IsDropShadowVisible { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }

        [DataMember]
        public bool DisableDrillDown { get; set; }

        /// <summary>
        /// These four have no DataMember, so the data contract leaves them out; the two HTML
        /// strings are computed at the end of the constructor.
        /// </summary>
        public string TabBackground { get; set; }
        public string TabForeground { get; set; }
        public string BorderHTML { get; set; }
        public string BackgroundHTML { get; set; }

        /// <summary>
        /// Leaves every property at its CLR default, with no font-size fallback.
        /// </summary>
        public BaseTransitConfigurationProperties() { }

        /// <summary>
        /// Fills this object from p in three steps: the background image reference, then a
        /// name-based reflection copy over every public property of the runtime type, and finally
        /// the HTML colour strings. Because the copy uses the runtime type, subclass properties are
        /// included. p must not be null, since its Background is read first.
        /// </summary>
        public BaseTransitConfigurationProperties(ControlConfigurationProperties p)
        {
            // BACKGROUND
            if (p.Background is ImageBrush)
            {
                // For an image background only a reference to the image is kept, not its pixels.
                var bg = (ImageBrush)p.Background;
                this.BackgroundImageStretchOption = bg.Stretch;
                // only serialize the path, otherwise we overflow the allowed serializer size.
                if (bg.ImageSource is BoardBitmapImage)
                {
                    // Local images keep their ID with an empty path. Outside proxy-service mode
                    // the capsule manager is asked for the media, and its return value is not used
                    // here.
                    this.BackgroundImageId = ((BoardBitmapImage)bg.ImageSource).ImageID;
                    this.BackgroundImagePath = "";
                    if (!BoardContext.Current.IsProxyService)
                    {
                        BoardCapsuleManager.CapsuleManager.GetMedia(BoardContext.Current.CurrentCapsule, this.BackgroundImageId);
                    }
                }
                else if (bg.ImageSource is BoardRemoteBitmapImage)
                {
                    // Remote images keep only their path, with the ID set to Guid.Empty; an image
                    // of any other source type leaves both ID and path at their defaults.
                    this.BackgroundImageId = Guid.Empty;
                    this.BackgroundImagePath = ((BoardRemoteBitmapImage)bg.ImageSource).ImagePath;
                }
            }

            //SYNCHRONIZE THE NEEDED PROPERTIES
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                // Matched by name on p's runtime type; properties that p lacks or cannot read are
                // skipped.
                var originalProperty = p.GetType().GetProperty(pi.Name);
                if (originalProperty == null || !originalProperty.CanRead)
                {
                    continue;
                }
                // Identical types are copied as they are, including nulls.
                if (pi.PropertyType == originalProperty.PropertyType)
                {
                    object value = originalProperty.GetValue(p, null);
                    // Only names containing FONTSIZE, in any case, get the 12.0 fallback, so
                    // FontSize and subclass ones like RowsFontSize do. A NaN Width, for example,
                    // is copied as NaN.
                    if (value == null || (value is double && double.IsNaN((double)value) || value is double && (double)value == 0))
                    {
                        if (pi.Name.ToUpper().Contains("FONTSIZE"))
                        {
                            value = 12.0;
                        }
                    }
                    pi.SetValue(this, value, null);
                }
                else if (originalProperty.PropertyType == typeof(Brush) && pi.PropertyType == typeof(string) 
                    || originalProperty.PropertyType == typeof(LinearGradientBrush) && pi.PropertyType == typeof(string)
                    || originalProperty.PropertyType == typeof(SolidColorBrush) && pi.PropertyType == typeof(string))
                {
                    // Only sources declared as Brush, LinearGradientBrush or SolidColorBrush reach
                    // here; a null brush leaves the string unset.
                    Brush b = originalProperty.GetValue(p, null) as Brush;
                    if (b != null)
                    {
                        // A solid brush becomes its colour string in #AARRGGBB form, while other
                        // brushes, such as gradients, are stored as XAML markup.
                        if (b is SolidColorBrush)
                        {
                            pi.SetValue(this, b.ToString(), null);
                        }
                        else
                        {
                            pi.SetValue(this, XamlWriter.Save(b), null);
                        }
                    }
                }
                else if (pi.PropertyType == typeof(string))
                {
                    // Any other source type feeding a string target is stored via ToString, for
                    // example a FontWeight value. Non-string targets whose type differs from the
                    // source are skipped silently.
                    object value = originalProperty.GetValue(p, null);
                    if (value != null)
                    {
                        pi.SetValue(this, value.ToString(), null);
                    }
                }
            }
            // Computed after the loop from the original brushes, with black and white passed as
            // fallback colours.
            BorderHTML = HtmlUtils.BrushToHtmlString(p.BorderBrush, "#000000", false);
            BackgroundHTML = HtmlUtils.BrushToHtmlString(p.Background, "#FFFFFF", false);
        }
    }
    //concrete implementations
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitHeatmapConfigurationProperties : BaseTransitConfigurationProperties
    {
        /// <summary>
        /// Every property here is filled by the base constructor's reflection copy, matched by name
        /// on the heatmap configuration; the three font sizes also get the 12 fallback.
        /// </summary>
        [DataMember]
        public string RowsFontFamily { set; get; }
        [DataMember]
        public double RowsFontSize { set; get; }
        [DataMember]
        public string RowsFontStyle { set; get; }
        [DataMember]
        public string RowsFontWeight { set; get; }
        [DataMember]
        public string RowsForeground { set; get; }
        
        
        [DataMember]
        public string ColumnsFontFamily { set; get; }
        [DataMember]
        public double ColumnsFontSize { set; get; }
        [DataMember]
        public string ColumnsFontStyle { set; get; }
        [DataMember]
        public string ColumnsFontWeight { set; get; }
        [DataMember]
        public string ColumnsForeground { set; get; }

        [DataMember]
        public bool RotateGroupsLabels { get; set; }

        [DataMember]
        public string GroupsFontFamily { set; get; }
        [DataMember]
        public double GroupsFontSize { set; get; }
        [DataMember]
        public string GroupsFontStyle { set; get; }
        [DataMember]
        public string GroupsFontWeight { set; get; }
        [DataMember]
        public string GroupsForeground { set; get; }

        public TransitHeatmapConfigurationProperties() {}

        /// <summary>
        /// Adds no logic; all copying happens in the base constructor.
        /// </summary>
        public TransitHeatmapConfigurationProperties(HeatmapControlConfigurationProperties configurationProperties) : base(configurationProperties) { }
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitMapConfigurationProperties : BaseTransitConfigurationProperties
    {
        /// <summary>
        /// Filled by the same name-based reflection copy; ZoomRange and MapProvider are copied only
        /// when the map configuration declares them with the same type.
        /// </summary>
        [DataMember]
        public bool IsClusteringEnabled { set; get; }
        [DataMember]
        public bool IsNavigationVisible { set; get; }
        [DataMember]
        public bool IsCommandBarVisible { set; get; }
        [DataMember]
        public bool IsZoomBarVisible { set; get; }
        [DataMember]
        public bool IsScaleVisible { set; get; }
        [DataMember]
        public double ImageProviderStartLocationLn { set; get; }
        [DataMember]
        public double ImageProviderStartLocationLt { set; get; }
        [DataMember]
        public double ImageProviderStopLocationLn { set; get; }
        [DataMember]
        public double ImageProviderStopLocationLt { set; get; }
        [DataMember]
        public string MapSpotColor { set; get; }
        [DataMember]
        public int BaseZoomLevel { set; get; }
        [DataMember]
        public ZoomRange ZoomRange { set; get; }
        [DataMember]
        public MapProviderEnum MapProvider { set; get; }
        [DataMember]
        public string ProviderImageSource { set; get; }
        
        public TransitMapConfigurationProperties() {}

        public TransitMapConfigurationProperties(MapControlConfigurationProperties p) : base(p) {}
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitHeatmap : TransitToolboxControl, ITransitToolboxControlWithLayout
    {
        
        /// <summary>
        /// Public fields marked DataMember are serialized like the properties; none of them is set
        /// by the constructor.
        /// </summary>
        [DataMember] 
        public List<Guid> ValueBlocksGuids;
        [DataMember]
        public List<Guid> ColorBlocksGuids;
        [DataMember] 
        public Guid SelectedValueBlockGuid;
        [DataMember] 
        public Guid SelectedColorBlockGuid;
        [DataMember] 
        public bool SingleBlockView;
        [DataMember] 
        public bool TiledView;
        [DataMember]
        public Dictionary<Guid, BlockColorizerInfo> ColorizerByBlockGuid;

        /// <summary>
        /// Without DataMember this table is not part of the data contract, so it is not serialized
        /// with the rest.
        /// </summary>
        public CompressedDataTable CompressedDataTable {
            get;
            set;
        }

        /// <summary>
        /// originalTreemap is dereferenced in the argument list before the base constructor runs,
        /// so a null here throws instead of reaching the base's null check.
        /// </summary>
        public TransitHeatmap(HeatmapControl originalTreemap, Guid masterObjectGuid) : base(originalTreemap, masterObjectGuid == originalTreemap.ID, new TransitHeatmapConfigurationProperties(originalTreemap.HeatmapConfigurationProperties)) {}
    }

    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    public class TransitMap : TransitToolboxControl, ITransitToolboxControlWithLayout
    {
        [DataMember] 
        public Guid CoordinatesLongitudeFieldId;
        [DataMember] 
        public Guid CoordinatesLatitudeFieldId;
        [DataMember]
        public List<Guid> ValueBlocksIds;
        [DataMember]
        public List<Guid> ColorBlocksIds;
        [DataMember] 
        public Guid SelectedColorFieldId;
        [DataMember] 
        public Guid SelectedValueFieldId;

        /// <summary>
        /// Typed view of ConfigurationProperties. The getter throws InvalidCastException if another
        /// configuration type was stored, and returns null when none was.
        /// </summary>
        public TransitMapConfigurationProperties MapConfigurationProperties { get { return (TransitMapConfigurationProperties)base.ConfigurationProperties; } set { ConfigurationProperties = value; } }

        /// <summary>
        /// Same pattern as TransitHeatmap: IsMaster is true only when masterObjectGuid equals this
        /// map's ID.
        /// </summary>
        public TransitMap(MapControl originalControl, Guid masterObjectGuid) : base(originalControl, masterObjectGuid == originalControl.ID, new TransitMapConfigurationProperties(originalControl.MapConfigurationProperties)) {}

        /// <summary>
        /// Also outside the data contract, like the heatmap's table.
        /// </summary>
        public CompressedDataTable CompressedDataTable { get; set; }
    }
}
