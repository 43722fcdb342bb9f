/*
 * Holds the designer-editable settings of a navigation menu control and lazily builds the view
 * model that renders it. Brushes and font family, style and weight values live in non-serialized
 * object fields, each paired with a serialized string name, and their getters resolve them through
 * GetPropertyValue with a default string. Every per-level formatting setter also copies the
 * resolved value into one of three MenuItemConfigurations objects, for root groups, subgroups and
 * items, and those are the instances passed to the view model. Vm is built from the start folder,
 * the navigator style and an action executer that is itself created lazily from MenuTarget,
 * SameTab, ApplyDataSelection and Del. Changing the style or the start folder id drops the cached
 * view model and raises a change for Vm, so the next read rebuilds it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using Designer = System.ComponentModel;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Fields marked NonSerialized are left out of serialization. After a round trip the view
	/// model, executer, run delegate, preview flag and resolved object caches therefore start out
	/// null or false, and the view model and executer are rebuilt by their getters on first read.
	/// </summary>
	[Serializable]
	public class NavigationControlConfigurationProperties : ControlConfigurationProperties
	{
		/// <summary>
		/// Cached result of Vm. Null means the next read of Vm builds a new one, and
		/// UpdateViewModel resets it to null.
		/// </summary>
		[NonSerialized]
		private NavigationControlViewModel _viewModel;
		/// <summary>
		/// Cached executer handed to the view model. The MenuTarget setter nulls it, so the next
		/// read of ActionExecuter creates one of the matching kind.
		/// </summary>
		[NonSerialized]
		private IActionExecuter _actionExecuter;
		[NonSerialized]
		private RunDelegate _runDelegate;

		[NonSerialized]
		private bool _isInPreview;
		/// <summary>
		/// Each object field from here on caches the resolved value for the string name field that
		/// follows it. The matching property passes the pair together to GetPropertyValue and
		/// SetPropertyValue.
		/// </summary>
		[NonSerialized]
		private object _borderBrush;
		private string _borderBrushName;
		[NonSerialized]
		private object _rootGroupsFontFamily;
		private string _rootGroupsFontFamilyName;
		[NonSerialized]
		private object _rootGroupsFontStyle;
		private string _rootGroupsFontStyleName;
		[NonSerialized]
		private object _rootGroupsFontWeight;
		private string _rootGroupsFontWeightName;
		[NonSerialized]
		private object _rootGroupsForeground;
		private string _rootGroupsForegroundName;
		[NonSerialized]
		private object _subgroupsFontFamily;
		private string _subgroupsFontFamilyName;
		[NonSerialized]
		private object _subgroupsFontStyle;
		private string _subgroupsFontStyleName;
		[NonSerialized]
		private object _subgroupsFontWeight;
		private string _subgroupsFontWeightName;
		[NonSerialized]
		private object _subgroupsForeground;
		private string _subgroupsForegroundName;
		[NonSerialized]
		private object _itemsFontFamily;
		private string _itemsFontFamilyName;
		[NonSerialized]
		private object _itemsFontStyle;
		private string _itemsFontStyleName;
		[NonSerialized]
		private object _itemsFontWeight;
		private string _itemsFontWeightName;
		[NonSerialized]
		private object _itemsForeground;
		private string _itemsForegroundName;
		private SelectMenuStyle _navigatorStyle;
		private SiteMapFolder _startFolder;
		/// <summary>
		/// Id of the start folder. The StartFolderId setter uses it to search for _startFolder
		/// again in the site map or in the capsule structure, depending on MenuTarget.
		/// </summary>
		private string _startFolderID;
		private MenuTarget _menuTarget;
		private bool _applyDataSelection;
		private MenuItemConfigurations _rootGroupsConfigurations;
		private MenuItemConfigurations _subgroupsConfigurations;
		private MenuItemConfigurations _itemsConfigurations;

		/// <summary>
		/// Fallback strings handed to GetPropertyValue beside each stored name. The brush defaults
		/// are the ToString form of predefined brushes.
		/// </summary>
		private string _defaultBorderBrush = Brushes.DarkSlateGray.ToString();
		private string _defaultRootGroupsFontFamily = "Tahoma";
		/// <summary>
		/// Font sizes are plain doubles, so they are kept directly and need no name field or
		/// resolved cache.
		/// </summary>
		private double _rootGroupsFontSize = 12;
		private string _defaultRootGroupsFontStyle = "Normal";
		private string _defaultRootGroupsFontWeight = "Normal";
		private string _defaultRootGroupsForeground = Brushes.Black.ToString();
		private string _defaultSubgroupsFontFamily = "Tahoma";
		private double _subgroupsFontSize = 12;
		private string _defaultSubgroupsFontStyle = "Normal";
		private string _defaultSubgroupsFontWeight = "Normal";
		private string _defaultSubgroupsForeground = Brushes.Black.ToString();
		private string _defaultItemsFontFamily = "Tahoma";
		private double _itemsFontSize = 12;
		private string _defaultItemsFontStyle = "Normal";
		private string _defaultItemsFontWeight = "Normal";
		private string _defaultItemsForeground = Brushes.Black.ToString();
		/// <summary>
		/// Icon sizes start at 16, which BigIcons reports as false, and BigIcons switches both to
		/// 32. These starting values are not copied into the configurations; only the IconsWidth
		/// and IconsHeight setters do that.
		/// </summary>
		private double mIconsWidth = 16;
		private double mIconsHeight= 16;
		/// <summary>
		/// The starting item icon, oldScreen, is not one of GetDefaultIcon's named cases, so it
		/// resolves through the application resource lookup. oldFolder maps to a fixed packaged
		/// image.
		/// </summary>
		private DefaultIcon mItemsDefaultIcon = DefaultIcon.oldScreen;
		private DefaultIcon mSubgroupsDefaultIcon = DefaultIcon.oldFolder;
		private DefaultIcon mRootgroupsDefaultIcon = DefaultIcon.oldFolder;
		private bool _showImages = true;
		private bool _sameTab = true;
		/// <summary>
		/// Comma-separated strings parsed by the CornerRadius and BorderThick getters. "0,0,0,0"
		/// gives square corners and "1,1,1,1" gives a one-unit border on every side.
		/// </summary>
		private string _cornerRadius = "0,0,0,0";
		private string _borderThick = "1,1,1,1";

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public NavigationControlViewModel Vm
		{
			get
			{
				if (_viewModel != null)
					return _viewModel;
				//Construire le view model
				if (_startFolder == null)
				{
					// The field is read rather than StartFolder, so the site map root fallback in
					// that getter does not apply here. Null is returned, nothing is cached, and
					// the next read tries again.
					return null;
				}
				// Grouped styles receive all three level configurations, while both flat styles
				// receive only the items configuration plus an orientation. A style not listed
				// leaves _viewModel null. Reading ActionExecuter here creates the executer if none
				// exists yet.
				switch (NavigatorStyle)
				{
					case SelectMenuStyle.MegaElegant:
							_viewModel = new StandardMegaMenuViewModel(_startFolder, RootGroupsConfigurations, SubgroupsConfigurations, ItemsConfigurations, ActionExecuter);
						break;
					case SelectMenuStyle.Accordion:
							_viewModel = new AccordionMenuViewModel(_startFolder, RootGroupsConfigurations,SubgroupsConfigurations, ItemsConfigurations, ActionExecuter);
						break;
					case SelectMenuStyle.Breadcrumb:
							_viewModel = new BreadCrumbViewModel(_startFolder, RootGroupsConfigurations, SubgroupsConfigurations, ItemsConfigurations, ActionExecuter);
						break;
					case SelectMenuStyle.VerticalFlat:
							_viewModel = new FlatItemsMenuViewModel(_startFolder, ItemsConfigurations, ActionExecuter, Orientation.Vertical);
						break;
					case SelectMenuStyle.HorizontalFlat:
							_viewModel = new FlatItemsMenuViewModel(_startFolder, ItemsConfigurations, ActionExecuter, Orientation.Horizontal);
						break;
				}
				return _viewModel;
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public IActionExecuter ActionExecuter
		{
			get
			{
				if (_actionExecuter != null)
					return _actionExecuter;
				if (MenuTarget == MenuTarget.Screens)
				{
					// Assigned through the setter, so the first read also raises a change for
					// ActionExecuter. Del, SameTab and ApplyDataSelection are captured now; later
					// changes reach this object through Del's setter and UpdateExecuter.
					ActionExecuter = new GotoScreenAction(Del, SameTab, ApplyDataSelection);
				}
				else
				{
					// Any target other than Screens gets a capsule executer, which takes none of
					// the screen options.
					ActionExecuter = new GotoCapsuleAction();
				}
				return _actionExecuter;
			}
			set
			{
				_actionExecuter = value;
				NotifyPropertyChanged("ActionExecuter");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public bool IsInPreview
		{
			get { return _isInPreview; }
			set
			{
				_isInPreview = value;
				NotifyPropertyChanged("IsInPreview");
			}
		}
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public RunDelegate Del
		{
			get { return _runDelegate; }
			set
			{
				_runDelegate = value;
				// Only an executer that already exists needs the new delegate pushed in. If none
				// exists yet, ActionExecuter passes the current Del when it creates one.
				if (MenuTarget == MenuTarget.Screens && _actionExecuter is GotoScreenAction)
				{
					((GotoScreenAction)_actionExecuter).RunDelegate = _runDelegate;
				}
				NotifyPropertyChanged("Del");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsFormattingSetting]
		[IsStyleSetting]
		public override Brush BorderBrush
		{
			get
			{
				return (Brush)GetPropertyValue(ref _borderBrush,typeof(Brush),_borderBrushName,_defaultBorderBrush);
			}
			set { SetPropertyValue(ref _borderBrush,ref _borderBrushName,value,"BorderBrush"); }
		}

		/// <summary>
		/// Write-only fan-out: the Obsolete flag with true makes any use from C# source a compile
		/// error. When it does run, it sets the root group, subgroup and item sizes through their
		/// setters, so all three configurations receive the value. The four members below follow
		/// the same pattern.
		/// </summary>
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[Obsolete("",true)]
		[IsFormattingSetting]
		public double FontSize
		{
			set
			{
				RootGroupsFontSize = value;
				SubgroupsFontSize = value;
				ItemsFontSize = value;
				NotifyPropertyChanged("FontSize");
			}
		}
		[Obsolete("",true)]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[IsFormattingSetting]
		public FontFamily FontFamily
		{
			set
			{
				RootGroupsFontFamily = value;
				SubgroupsFontFamily = value;
				ItemsFontFamily = value;
				NotifyPropertyChanged("FontFamily");
			}
		}
		[Obsolete("",true)]
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public FontStyle FontStyle
		{
			set
			{
				RootGroupsFontStyle = value;
				SubgroupsFontStyle = value;
				ItemsFontStyle = value;
				NotifyPropertyChanged("FontStyle");
			}
		}
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[Obsolete("",true)]
		[IsFormattingSetting]
		public FontWeight FontWeight
		{
			set
			{
				RootGroupsFontWeight = value;
				SubgroupsFontWeight = value;
				ItemsFontWeight = value;
				NotifyPropertyChanged("FontWeight");
			}
		}
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[Obsolete("",true)]
		public Brush Foreground
		{
			set
			{
				RootGroupsForeground = value;
				SubgroupsForeground = value;
				ItemsForeground = value;
				NotifyPropertyChanged("Foreground");
			}
		}


		#region Configurations des menus
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsStyleSetting]
		[IsFormattingSetting]
		public FontFamily RootGroupsFontFamily
		{
			get
			{
				return (FontFamily)GetPropertyValue(ref _rootGroupsFontFamily,typeof(FontFamily),_rootGroupsFontFamilyName,_defaultRootGroupsFontFamily);
			}
			set {
				SetPropertyValue(ref _rootGroupsFontFamily,ref _rootGroupsFontFamilyName,value,"RootGroupsFontFamily");
				// The value is read back through the getter rather than taken from value, so the
				// configuration receives the resolved object that GetPropertyValue returns for the
				// stored name. Every other font, style, weight and foreground setter below does
				// the same for its level.
				RootGroupsConfigurations.FontFamily = RootGroupsFontFamily;
			}
		}
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsFormattingSetting]
		public double RootGroupsFontSize
		{
			get
			{
				return _rootGroupsFontSize;
			}
			set
			{
				_rootGroupsFontSize = value;
				NotifyPropertyChanged("RootGroupsFontSize");
				// Size setters copy straight from the field, since no name resolution is involved.
				RootGroupsConfigurations.FontSize = RootGroupsFontSize;
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsStyleSetting]
		[IsFormattingSetting]
		public FontStyle RootGroupsFontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _rootGroupsFontStyle,typeof(FontStyle),_rootGroupsFontStyleName,_defaultRootGroupsFontStyle);
			}
			set {
				SetPropertyValue(ref _rootGroupsFontStyle,ref _rootGroupsFontStyleName,value,"RootGroupsFontStyle");
				RootGroupsConfigurations.FontStyle = RootGroupsFontStyle;}
		}
		[IsStyleSetting]
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontWeight RootGroupsFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _rootGroupsFontWeight,typeof(FontWeight),_rootGroupsFontWeightName,_defaultRootGroupsFontWeight); }
			set {
				SetPropertyValue(ref _rootGroupsFontWeight,ref _rootGroupsFontWeightName,value,"RootGroupsFontWeight");
				RootGroupsConfigurations.FontWeight = RootGroupsFontWeight;}
		}
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsStyleSetting]
		public Brush RootGroupsForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref _rootGroupsForeground,typeof(Brush),_rootGroupsForegroundName,_defaultRootGroupsForeground);
			}
			set {
				SetPropertyValue(ref _rootGroupsForeground,ref _rootGroupsForegroundName,value,"RootGroupsForeground");
				RootGroupsConfigurations.Foreground = RootGroupsForeground;}
		}
		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontFamily SubgroupsFontFamily
		{
			get
			{
				return (FontFamily)GetPropertyValue(ref _subgroupsFontFamily,typeof(FontFamily),_subgroupsFontFamilyName,_defaultSubgroupsFontFamily);}
			set {
				SetPropertyValue(ref _subgroupsFontFamily,ref _subgroupsFontFamilyName,value,"SubgroupsFontFamily");
				SubgroupsConfigurations.FontFamily = SubgroupsFontFamily;}
		}
		[IsStyleSetting]
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public double SubgroupsFontSize
		{
			get
			{
				return _subgroupsFontSize;
			}
			set
			{
				_subgroupsFontSize = value;
				NotifyPropertyChanged("SubgroupsFontSize");
				SubgroupsConfigurations.FontSize = SubgroupsFontSize;
			}
		}
		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontStyle SubgroupsFontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _subgroupsFontStyle,typeof(FontStyle),_subgroupsFontStyleName,_defaultSubgroupsFontStyle);
			}
			set {
				SetPropertyValue(ref _subgroupsFontStyle,ref _subgroupsFontStyleName,value,"SubgroupsFontStyle");
				SubgroupsConfigurations.FontStyle = SubgroupsFontStyle;}
		}
		[IsStyleSetting]
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontWeight SubgroupsFontWeight
		{
			get
			{
				return (FontWeight)GetPropertyValue(ref _subgroupsFontWeight,typeof(FontWeight),_subgroupsFontWeightName,_defaultSubgroupsFontWeight);
			}
			set {
				SetPropertyValue(ref _subgroupsFontWeight,ref _subgroupsFontWeightName,value,"SubgroupsFontWeight");
				SubgroupsConfigurations.FontWeight = SubgroupsFontWeight;}
		}
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsStyleSetting]
		[IsFormattingSetting]
		public Brush SubgroupsForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref _subgroupsForeground,typeof(Brush),_subgroupsForegroundName,_defaultSubgroupsForeground);
			}
			set {
				SetPropertyValue(ref _subgroupsForeground,ref _subgroupsForegroundName,value,"SubgroupsForeground");
				SubgroupsConfigurations.Foreground = SubgroupsForeground;}
		}
		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontFamily ItemsFontFamily
		{
			get
			{
				return (FontFamily)GetPropertyValue(ref _itemsFontFamily,typeof(FontFamily),_itemsFontFamilyName,_defaultItemsFontFamily);
			}
			set {
				SetPropertyValue(ref _itemsFontFamily,ref _itemsFontFamilyName,value,"ItemsFontFamily");
				ItemsConfigurations.FontFamily = ItemsFontFamily;}
		}
		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public double ItemsFontSize
		{
			get
			{
				return _itemsFontSize;
			}
			set
			{
				_itemsFontSize = value;
				NotifyPropertyChanged("ItemsFontSize");
				ItemsConfigurations.FontSize = ItemsFontSize;
			}
		}
		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public FontStyle ItemsFontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _itemsFontStyle,typeof(FontStyle),_itemsFontStyleName,_defaultItemsFontStyle);
			}
			set {
				SetPropertyValue(ref _itemsFontStyle,ref _itemsFontStyleName,value,"ItemsFontStyle");
				ItemsConfigurations.FontStyle = ItemsFontStyle;}
		}
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsFormattingSetting]
		[IsStyleSetting]
		public FontWeight ItemsFontWeight
		{
			get
			{
				return (FontWeight)GetPropertyValue(ref _itemsFontWeight,typeof(FontWeight),_itemsFontWeightName,_defaultItemsFontWeight);
			}
			set {
				SetPropertyValue(ref _itemsFontWeight,ref _itemsFontWeightName,value,"ItemsFontWeight");
				ItemsConfigurations.FontWeight = ItemsFontWeight;}
		}
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsFormattingSetting]
		public Brush ItemsForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref _itemsForeground,typeof(Brush),_itemsForegroundName,_defaultItemsForeground);
			}
			set {
				SetPropertyValue(ref _itemsForeground,ref _itemsForegroundName,value,"ItemsForeground");
				ItemsConfigurations.Foreground = ItemsForeground;}
		}
		#endregion

		#region Icons - Images

		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsStyleSetting]
		public double IconsWidth {
			get {
				return mIconsWidth; 
			}
			set { 
				// One width is shared by all three levels, and IconsHeight below works the same
				// way.
				mIconsWidth = value;
				RootGroupsConfigurations.IconWidth = value;
				SubgroupsConfigurations.IconWidth = value;
				ItemsConfigurations.IconWidth = value;
				NotifyPropertyChanged("IconsWidth");
				}
		}

		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public double IconsHeight
		{
			get
			{
				return mIconsHeight; 
			}
			set { 
				mIconsHeight = value;
				RootGroupsConfigurations.IconHeight = value;
				SubgroupsConfigurations.IconHeight = value;
				ItemsConfigurations.IconHeight = value;
				NotifyPropertyChanged("IconsHeight");
				}
		}

		#endregion


		#region Formats de bordures
		[IsStyleSetting]
		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public string CornerRadiusString
		{
			get
			{
				return _cornerRadius; 
			}
			set
			{
				_cornerRadius = value; 
				NotifyPropertyChanged("CornerRadiusString");
			}
		}

		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public CornerRadius CornerRadius
		{
			get { 
				// Parsed with the invariant culture. For example, "4,4,0,0" gives rounded top-left
				// and top-right corners of 4 with square bottom corners, and "3" rounds all four
				// corners by 3.
				if (!String.IsNullOrEmpty(CornerRadiusString))
					try
					{
						return (CornerRadius)new CornerRadiusConverter().ConvertFromInvariantString(CornerRadiusString);
					}
					catch
					{
					}
				// Reached when the string is null or empty or the converter throws on it. A
				// malformed string such as "a,b" therefore renders as square corners instead of
				// failing.
				return new CornerRadius(0); }
			set {
				// The string is the stored form; this property only converts to and from it. It
				// notifies both property names so bindings on either form refresh.
				CornerRadiusString = value.ToString();
				NotifyPropertyChanged("CornerRadius");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsStyleSetting]
		[IsFormattingSetting]
		public DefaultIcon RootgroupsDefaultIcon
		{
			get
			{
				return mRootgroupsDefaultIcon;
			}

			set
			{
				mRootgroupsDefaultIcon = value;
				// The enum is kept for the getter, while the configuration receives the brush that
				// GetDefaultIcon builds from it on each set.
				RootGroupsConfigurations.DefaultIcon = GetDefaultIcon(value);
				NotifyPropertyChanged("RootgroupsDefaultIcon");
			}
		}

		[IsFormattingSetting]
		[IsStyleSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public DefaultIcon SubgroupsDefaultIcon
		{
			get { return mSubgroupsDefaultIcon; }
			set
			{
				mSubgroupsDefaultIcon = value;
				SubgroupsConfigurations.DefaultIcon=GetDefaultIcon(value);
				NotifyPropertyChanged("SubgroupsDefaultIcon");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsStyleSetting]
		[IsFormattingSetting]
		public DefaultIcon ItemsDefaultIcon
		{
			get { return mItemsDefaultIcon; }

			set
			{
				mItemsDefaultIcon = value;
				ItemsConfigurations.DefaultIcon=GetDefaultIcon(value);
				NotifyPropertyChanged("ItemsDefaultIcon");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		[IsFormattingSetting]
		[IsStyleSetting]
		public override Brush Background
		{
			// Both directions go to the base class; only the attribute set differs here.
			get { return base.Background; }

			set { base.Background = value; }
		}

		protected override string GetDefaultBackground()
		{
			// Opaque white in ARGB hex form.
			return "#FFFFFFFF";
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public MenuItemConfigurations RootGroupsConfigurations
		{
			// Created on first read with a default icon brush from the current
			// RootgroupsDefaultIcon. Font, size and icon size settings are not copied in at
			// creation; they reach this object only when their setters run. The other two level
			// getters below behave the same way.
			get { return _rootGroupsConfigurations =  _rootGroupsConfigurations?? new MenuItemConfigurations(){DefaultIcon = GetDefaultIcon(RootgroupsDefaultIcon)}; }
			set {
				_rootGroupsConfigurations=value;
				NotifyPropertyChanged("RootGroupsConfigurations");}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public MenuItemConfigurations SubgroupsConfigurations
		{
			get { return _subgroupsConfigurations = _subgroupsConfigurations ?? new MenuItemConfigurations() { DefaultIcon = GetDefaultIcon(SubgroupsDefaultIcon) }; }
			set {_subgroupsConfigurations=value;
				NotifyPropertyChanged("SubgroupsConfigurations");}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public MenuItemConfigurations ItemsConfigurations
		{
			get { return _itemsConfigurations = _itemsConfigurations ?? new MenuItemConfigurations() { DefaultIcon = GetDefaultIcon(ItemsDefaultIcon) }; }
			set {
				_itemsConfigurations=value;
				NotifyPropertyChanged("ItemsConfigurations");}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsFormattingSetting]
		[IsStyleSetting]
		public string BorderThickString
		{
			get
			{
				return _borderThick; 
			}
			set
			{
				_borderThick = value; 
				NotifyPropertyChanged("BorderThickString");
			}
		}

		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[IsStyleSetting]
		public Thickness BorderThick
		{
			get
			{
				// Parsed with the invariant culture. "2" gives 2 on every side, "2,4" gives 2 left
				// and right and 4 top and bottom, and "1,2,3,4" gives left 1, top 2, right 3 and
				// bottom 4.
				if (!string.IsNullOrEmpty(BorderThickString))
				{
					try
					{
						return (Thickness)new ThicknessConverter().ConvertFromInvariantString(BorderThickString);
					}
					catch
					{
					}
				}
				// Null, empty or unparseable strings fall back to a one-unit border, unlike
				// CornerRadius, which falls back to zero.
				return new Thickness(1);
			}
			set {BorderThickString = value.ToString(); NotifyPropertyChanged("BorderThick");}
		}

		#endregion

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public SelectMenuStyle NavigatorStyle
		{
			get { return _navigatorStyle; }
			set
			{
				_navigatorStyle = value;
				NotifyPropertyChanged("NavigatorStyle");
				// Drops the cached view model so the next Vm read builds one of the new style.
				UpdateViewModel();
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		public SiteMapFolder StartFolder
		{
			get
			{
				// With no folder set yet, falls back to the open capsule's site map root and
				// caches it. With no open capsule or no root, it stays null.
				if (_startFolder == null && BoardContext.Current.CurrentCapsule != null &&
				    BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root != null)
				{
					_startFolder = BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root;
				}
				return _startFolder;
			}
			set
			{
				_startFolder = value;
				if (_startFolder != null)
					StartFolderId = _startFolder.ID;
				NotifyPropertyChanged("StartFolder");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public bool ShowImages
		{
			get { return _showImages; }

			set
			{
				_showImages = value;
				NotifyPropertyChanged("ShowImages");
				// One visibility is computed for root groups and copied to the other two levels:
				// true gives Visible and false gives Collapsed.
				RootGroupsConfigurations.ImageVisibility = _showImages?Visibility.Visible:Visibility.Collapsed;
				SubgroupsConfigurations.ImageVisibility = RootGroupsConfigurations.ImageVisibility;
				ItemsConfigurations.ImageVisibility = RootGroupsConfigurations.ImageVisibility;
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Hidden)]
		[IsFormattingSetting]
		public bool BigIcons
		{
			// Only the width is tested, so a width of 32 with a height of 16 still reads as true.
			get { return IconsWidth == 32; }

			set
			{
				if (value)
				{
					// The chained assignment runs the IconsHeight setter first and then
					// IconsWidth, and each pushes its size to all three configurations.
					IconsWidth = IconsHeight = 32;
				}
				else
				{
					IconsWidth = IconsHeight = 16;
				}
				NotifyPropertyChanged("BigIcons");
			}
		}

		[IsFormattingSetting]
		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public bool SameTab
		{
			get { return _sameTab; }
			set
			{
				_sameTab = value;
				NotifyPropertyChanged("SameTab");
				// Updates an existing screen executer in place; otherwise the new value is read
				// when ActionExecuter next creates one.
				UpdateExecuter();
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		[IsFormattingSetting]
		public bool ApplyDataSelection
		{
			get { return _applyDataSelection; }
			set
			{
				_applyDataSelection = value;
				NotifyPropertyChanged("ApplyDataSelection");
				UpdateExecuter();
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Visible)]
		public MenuTarget MenuTarget
		{
			get { return _menuTarget; }
			set
			{
				_menuTarget = value;
				// Cleared without notification, so the next ActionExecuter read creates the kind
				// that matches the new target.
				_actionExecuter = null;
				if (StartFolder != null)
				{
					// Reassigning the id searches for the start folder again in the structure for
					// the new target and resets the view model, so Vm is rebuilt with the new kind
					// of executer. When StartFolder is null, neither happens here.
					StartFolderId = StartFolder.ID;
				}
				NotifyPropertyChanged("MenuTarget");
			}
		}

		[Designer.DesignerSerializationVisibility(Designer.DesignerSerializationVisibility.Content)]
		public string StartFolderId
		{
			get
			{
				// Defaults to the site map root's id once a capsule with a root is open. Otherwise it
				// stays null until set.
				if ( _startFolderID == null && BoardContext.Current.CurrentCapsule != null &&
				    BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root != null)
				{
					_startFolderID = BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root.ID;
				}
				return _startFolderID;
			}
			set
			{
				_startFolderID = value;
				// Screens are looked up in the open capsule's site map, which is only possible
				// while a capsule with a site map root is open. Otherwise the previous folder is kept.
				if (MenuTarget == MenuTarget.Screens && BoardContext.Current.CurrentCapsule != null &&
				    BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root != null)
				{
					_startFolder = SearchStartFolder.SearchStartFolderFromID(StartFolderId, BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root);
				}
				else if (MenuTarget == MenuTarget.Capsules)
				{
					// The capsule structure is searched whether or not a capsule is open.
					_startFolder = SearchStartFolder.SearchStartFolderFromID(StartFolderId, SearchStartFolder.GetCapsuleStructure());
				}
				NotifyPropertyChanged("StartFolderId");
				// Runs even when no search took place, so any id change forces Vm to be rebuilt.
				UpdateViewModel();
			}
		}

		private Brush GetDefaultIcon(DefaultIcon icon)
		{
			// Seven enum values map to fixed images packaged in the UI library. Any other value,
			// such as oldScreen, is looked up as an application resource keyed by the enum's name.
			switch (icon)
			{
				case DefaultIcon.oldFolder:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/OpenCapsule.png"));
				case DefaultIcon.elegantFolder:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/FolderElegant.png"));
				case DefaultIcon.elegantScreen:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/ScreenElegant.png"));
				case DefaultIcon.whiteMetroFolder:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/FolderMetroWhite.png"));
				case DefaultIcon.whiteMetroScreen:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/ScreenMetroWhite.png"));
				case DefaultIcon.mountainViewFolder:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/FolderMountain.png"));
				case DefaultIcon.mountainViewScreen:
					return new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/MenuIcons/ScreenMountain.png"));
				default:
					Brush brush;
					try
					{
						if (Application.Current != null)
						{
							// The "as" cast gives null when the resource is missing or is not a
							// Canvas. The VisualBrush is then built with no visual rather than
							// throwing.
							var myCanvas = Application.Current.Resources[icon.ToString()] as Canvas;


							brush = new VisualBrush()
							{
								Visual = myCanvas,
								Stretch = Stretch.Uniform
							};
						}
						else
						{
							// Without a running application there is no resource dictionary, so
							// null is returned.
							brush = null;
						}

					}
					catch (Exception)
					{
						// An exception while building the brush falls back to the same image used
						// for oldFolder.
						brush = new ImageBrush((ImageSource)new ImageSourceConverter().ConvertFromString("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/OpenCapsule.png"));
					}
					return brush;
			}
		
		}

		public void UpdateViewModel()
		{
			// The old view model's children are cleared before it is dropped. The Vm notification
			// then lets bindings read a freshly built one.
			if (_viewModel != null)
				_viewModel.Children.Clear();
			_viewModel = null;
			NotifyPropertyChanged("Vm");
		}

		private void UpdateExecuter()
		{
			// The capsule executer has no tab or data selection options, so only a screen executer
			// is updated.
			if (!(_actionExecuter is GotoScreenAction)) return;
			GotoScreenAction act = (GotoScreenAction)_actionExecuter;
			act.SameTab = SameTab;
			act.ApplyDataSelection = ApplyDataSelection;
		}

		public NavigationControlConfigurationProperties()
		{
			// Field initializers have already run. Going through the setter also raises the
			// NavigatorStyle and Vm notifications, although no view model exists yet.
			NavigatorStyle = SelectMenuStyle.MegaElegant;
		}

		/// <summary>
		/// Resolves the folder again from the stored id after the site map may have changed. A
		/// capsule must be open, since CurrentCapsule is used without a null check; without a
		/// site map root the folder is kept.
		/// </summary>
		public void UpdateScreens()
		{
			if (MenuTarget == MenuTarget.Screens && BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root != null)
			{
				// Assigning through StartFolder also sets StartFolderId, which searches again by
				// that id and resets the view model. A null result sets the folder to null without
				// touching the id or the view model.
				StartFolder = SearchStartFolder.SearchStartFolderFromID(StartFolderId,
					BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root);
			}
		}

		/// <summary>
		/// Always searches the screen site map, whatever MenuTarget is. It also needs an open
		/// capsule; without a site map root the folder is kept.
		/// </summary>
		public void UpdateStartFolder(string startFolderId)
		{
			if (BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root == null)
				return;
			// The found folder then passes through StartFolderId's setter. With MenuTarget set to
			// Capsules, the final folder therefore comes from searching the capsule structure with
			// the same id.
			StartFolder = SearchStartFolder.SearchStartFolderFromID(startFolderId,
					BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root);
		}
	}
}
