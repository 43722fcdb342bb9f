using BoardBaseClasses;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using BoardCapsuleManager;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using System.Windows.Media;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Data-contract snapshot of a navigation control's settings, saved and reloaded with a layout.
    /// In this file only ShowImages, NavigatorStyle, NodeType and StartFolder are assigned, by
    /// TransitNavigation after construction. The converting constructor below only forwards to the
    /// base. Members nobody sets keep their type defaults: null strings, 0 sizes and false flags.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    internal class TransitNavigationConfigurationProperties : BaseTransitConfigurationProperties
    {

        /// <summary>
        /// Gets or sets RootGroupsFontFamily
        /// </summary>
        [DataMember]
        public string RootGroupsFontFamily { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsFontFamily
        /// </summary>
        [DataMember]
        public string SubgroupsFontFamily { get; set; }

        /// <summary>
        /// Gets or sets ItemsFontFamily
        /// </summary>
        [DataMember]
        public string ItemsFontFamily { get; set; }

        /// <summary>
        /// Gets or sets RootGroupsFontSize
        /// </summary>
        [DataMember]
        public double RootGroupsFontSize { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsFontSize
        /// </summary>
        [DataMember]
        public double SubgroupsFontSize { get; set; }

        /// <summary>
        /// Gets or sets ItemsFontSize
        /// </summary>
        [DataMember]
        public double ItemsFontSize { get; set; }

        /// <summary>
        /// Gets or sets RootGroupsFontStyle
        /// </summary>
        [DataMember]
        public string RootGroupsFontStyle { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsFontStyle
        /// </summary>
        [DataMember]
        public string SubgroupsFontStyle { get; set; }

        /// <summary>
        /// Gets or sets ItemsFontStyle
        /// </summary>
        [DataMember]
        public string ItemsFontStyle { get; set; }

        /// <summary>
        /// Gets or sets RootGroupsFontWeight
        /// </summary>
        [DataMember]
        public string RootGroupsFontWeight { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsFontWeight
        /// </summary>
        [DataMember]
        public string SubgroupsFontWeight { get; set; }

        /// <summary>
        /// Gets or sets ItemsFontWeight
        /// </summary>
        [DataMember]
        public string ItemsFontWeight { get; set; }

        /// <summary>
        /// Gets or sets RootGroupsForeground
        /// </summary>
        [DataMember]
        public string RootGroupsForeground { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsForeground
        /// </summary>
        [DataMember]
        public string SubgroupsForeground { get; set; }

        /// <summary>
        /// Gets or sets ItemsForeground
        /// </summary>
        [DataMember]
        public string ItemsForeground { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ApplyDataSelection
        /// </summary>
        [DataMember]
        public bool ApplyDataSelection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether BigIcons
        /// </summary>
        [DataMember]
        public bool BigIcons { get; set; }

        /// <summary>
        /// Gets or sets RootgroupsDefaultIcon
        /// </summary>
        [DataMember]
        public DefaultIcon RootgroupsDefaultIcon { get; set; }

        /// <summary>
        /// Gets or sets SubgroupsDefaultIcon
        /// </summary>
        [DataMember]
        public DefaultIcon SubgroupsDefaultIcon { get; set; }

        /// <summary>
        /// Gets or sets ItemsDefaultIcon
        /// </summary>
        [DataMember]
        public DefaultIcon ItemsDefaultIcon { get; set; }

        /// <summary>
        /// Gets or sets BorderThick
        /// </summary>
        [DataMember]
        public string BorderThick { get; set; }

        /// <summary>
        /// Gets or sets CornerRadius
        /// </summary>
        [DataMember]
        public string CornerRadius { get; set; }

        /// <summary>
        /// Gets or sets NodeType
        /// </summary>
        [DataMember]
        public NodeType NodeType { get; set; }

        /// <summary>
        /// Gets or sets NavigatorStyle
        /// </summary>
        [DataMember]
        public SelectMenuStyle NavigatorStyle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShowImages
        /// </summary>
        [DataMember]
        public bool ShowImages { get; set; }

        /// <summary>
        /// Gets or sets StartFolder
        /// </summary>
        [DataMember]
        public TransitNavigationStructure StartFolder { get; set; }

        /// <summary>
        /// Leaves every member at its default value. StartFolder stays null until it is assigned.
        /// </summary>
        public TransitNavigationConfigurationProperties()
        {
        }

        /// <summary>
        /// Constructor to transform previously serialized NavigationControlConfigurationProperties to TransitNavigationConfigurationProperties
        /// </summary>
        /// <param name="p">NavigationControlConfigurationProperties to transform into TransitNavigationConfigurationProperties</param>
        public TransitNavigationConfigurationProperties(NavigationControlConfigurationProperties p)
            : base(p)
        {
        }
    }

    /// <summary>
    /// One node of the navigation tree. A Folder node holds its children in Folders. An Item node
    /// carries NodeType and an ID. The icon is kept as either ImageId for a local image or
    /// ImagePath for a remote one. When reloading, a non-empty ImagePath wins.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class TransitNavigationStructure
    {
        /// <summary>
        /// Gets or sets Type
        /// </summary>
        [DataMember]
        public NavigationType Type { get; set; }

        /// <summary>
        /// Gets or sets NodeType
        /// </summary>
        [DataMember]
        public NodeType NodeType { get; set; }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets ID
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets Folders
        /// </summary>
        private ObservableCollection<TransitNavigationStructure> _folders;
        /// <summary>
        /// The serializer does not run field initializers, so _folders can be null after a reload.
        /// The lazy getter below covers that case.
        /// </summary>
        [DataMember]
        public ObservableCollection<TransitNavigationStructure> Folders
        {
            get
            {
                // Never returns null, so recursive walks over Folders need no null check. Reading
                // the property creates and keeps an empty collection.
                return this._folders ?? (this._folders = new ObservableCollection<TransitNavigationStructure>());
            }
            set
            {
                // Accepts null. The next read replaces it with a new empty collection.
                this._folders = value;
            }
        }


        /// <summary>
        /// Gets or sets DefaultIcon
        /// </summary>
        [DataMember]
        public string DefaultIcon { get; set; }

        /// <summary>
        /// Gets or sets ImageId
        /// </summary>
        [DataMember]
        public Guid ImageId { get; set; }

        /// <summary>
        /// Gets or sets ImagePath
        /// </summary>
        [DataMember]
        public string ImagePath { get; set; }

        public TransitNavigationStructure()
        {
        }

        /// <summary>
        /// Builds the subtree recursively from a site-map container. Child folders whose IsValid()
        /// is false are dropped together with everything below them. An icon of any other image
        /// type is not stored, leaving ImageId empty and ImagePath null. startFolder must not be
        /// null, because its ID is read first.
        /// </summary>
        public TransitNavigationStructure(SiteMapContainer startFolder)
        {
            this.ID = startFolder.ID;

            if (startFolder.Icon != null)
            {
                var icon = startFolder.Icon;
                if (icon.ImageSource is BoardBitmapImage)
                {
                    // The local image is identified by its ID alone. ImagePath is set to empty so
                    // that getSiteMapStructure falls back to ImageId.
                    ImageId = (icon.ImageSource as BoardBitmapImage).ImageID;
                    ImagePath = string.Empty;
                    if (!BoardContext.Current.IsProxyService)
                    {
                        // Called only outside the proxy service. The return value is not used
                        // here.
                        CapsuleManager.GetMedia(BoardContext.Current.CurrentCapsule, ImageId);
                    }
                }
                else if (icon.ImageSource is BoardRemoteBitmapImage)
                {
                    // Guid.Empty marks the icon as remote, so a reload builds it from ImagePath.
                    ImageId = Guid.Empty;
                    ImagePath = (icon.ImageSource as BoardRemoteBitmapImage).ImagePath;
                }
            }

            // Any container that is not a SiteMapFolder is treated as a SiteMapNode. A third
            // container type would give null from the cast and throw below.
            if (startFolder is SiteMapFolder)
            {
                this.DefaultIcon = "OpenCapsule.png";
                this.Type = NavigationType.Folder;
                // The stored Name is the localized text. A reload uses it as the folder name as it
                // is, without localizing it again.
                this.Name = Localize.Capsule((startFolder as SiteMapFolder).Name);
                this.Folders =
                    new ObservableCollection<TransitNavigationStructure>(
                        (startFolder as SiteMapFolder).Folders.Where(x => x.IsValid()).Select(x => new TransitNavigationStructure(x)));
            }
            else
            {
                this.Type = NavigationType.Item;
                this.Name = Localize.Capsule((startFolder as SiteMapNode).RealName);
                this.NodeType = (startFolder as SiteMapNode).NodeType;
                // Chart items get the capsule icon; every other node type gets the screen icon.
                this.DefaultIcon = this.NodeType == NodeType.Chart ? "images/capsule.png" : "screen_16.png";
            }
        }

        /// <summary>
        /// Rebuilds a SiteMapFolder tree from a snapshot. It reads only the structure argument,
        /// never this instance. Icons follow this rule: a non-empty ImagePath gives a remote image,
        /// otherwise a non-empty ImageId gives a local one, otherwise no icon. Children whose Type
        /// is neither Folder nor Item are skipped.
        /// </summary>
        public SiteMapFolder getSiteMapStructure(TransitNavigationStructure structure)
        {
            SiteMapFolder newSiteFolder = new SiteMapFolder(structure.Name) { ID = structure.ID };
            if (string.IsNullOrEmpty(structure.ImagePath))
            {
                if (structure.ImageId != Guid.Empty)
                {
                    if (!BoardContext.Current.IsProxyService)
                    {
                        CapsuleManager.GetMedia(BoardContext.Current.CurrentCapsule, structure.ImageId);
                    }
                    newSiteFolder.Icon = new ImageBrush(new BoardBitmapImage(structure.ImageId));
                }
            }
            else
            {
                newSiteFolder.Icon = new ImageBrush(new BoardRemoteBitmapImage(structure.ImagePath));
            }

            foreach (var folder in structure.Folders)
            {
                if (folder.Type == NavigationType.Folder)
                {
                    // Recursion depth equals the depth of the saved tree.
                    newSiteFolder.AddContainer(getSiteMapStructure(folder));
                }
                else if (folder.Type == NavigationType.Item)
                {
                    // An item is rebuilt from its ID and NodeType only. Its stored Name and
                    // DefaultIcon are not passed on.
                    var newNode = new SiteMapNode(folder.ID) { NodeType = folder.NodeType };
                    if (string.IsNullOrEmpty(folder.ImagePath))
                    {
                        if (folder.ImageId != Guid.Empty)
                        {
                            if (!BoardContext.Current.IsProxyService)
                            {
                                CapsuleManager.GetMedia(BoardContext.Current.CurrentCapsule, folder.ImageId);
                            }
                            newNode.Icon = new ImageBrush(new BoardBitmapImage(folder.ImageId));
                        }
                    }
                    else 
                    {
                        newNode.Icon = new ImageBrush(new BoardRemoteBitmapImage(folder.ImagePath));
                    }
                    newSiteFolder.AddContainer(newNode);
                }
            }
            return newSiteFolder;
        }
    }
    /// <summary>
    /// TransitToolboxControl containing NavigationControl
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    internal class TransitNavigation : TransitToolboxControl
    {
        /// <summary>
        /// Gets or sets NavigationConfigurationProperties
        /// </summary>
        public TransitNavigationConfigurationProperties NavigationConfigurationProperties
        {
            get
            {
                // Throws InvalidCastException if the base holds configuration properties of
                // another type.
                return (TransitNavigationConfigurationProperties)this.ConfigurationProperties;
            }
            set
            {
                this.ConfigurationProperties = value;
            }
        }

        /// <summary>
        /// Constructor to transform previously serialized NavigationControl to TransitToolboxControl
        /// </summary>
        /// <param name="originalControl">NavigationControl to transform into TransitNavigation</param>
        /// <param name="masterObjectGuid">The Master Instance dependency object guid if any or the same ID of the control</param>
        public TransitNavigation(NavigationControl originalControl, Guid masterObjectGuid)
            : base(originalControl, masterObjectGuid == originalControl.ID, new TransitNavigationConfigurationProperties(originalControl.NavigationConfigurationProperties))
        {
            // These four values are copied here after the base constructor has built the
            // configuration object.
            this.NavigationConfigurationProperties.ShowImages = originalControl.NavigationConfigurationProperties.ShowImages;
            this.NavigationConfigurationProperties.NavigatorStyle = originalControl.NavigationConfigurationProperties.NavigatorStyle;
            // MenuTarget.Module maps to Screen. Every other target maps to Chart.
            this.NavigationConfigurationProperties.NodeType = originalControl.NavigationConfigurationProperties.MenuTarget == MenuTarget.Module ? NodeType.Screen : NodeType.Chart;
            // The whole start-folder tree is captured now. A null StartFolder throws inside the
            // structure constructor.
            this.NavigationConfigurationProperties.StartFolder = new TransitNavigationStructure(originalControl.NavigationConfigurationProperties.StartFolder);
        }

    }
}
