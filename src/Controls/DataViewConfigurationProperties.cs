/*
 * Holds the formatting and behaviour settings of a DataView control as a serializable object whose
 * setters report each changed property by name. Most settings are stored as a pair of fields: a
 * runtime object excluded from serialization and a companion string that is kept. Each such
 * property reads through GetPropertyValue, with a default written as text, and writes through
 * SetPropertyValue. FromEnumToProperty and GetDefaultBrush turn a DataViewPropertiesEnum value
 * into a property name or a default brush. The GridForeground and GridBackground setters use both,
 * through reflection, to push one brush onto a whole family of colour properties or to reset that
 * family. The static constructor builds the three gradient defaults as XAML text, and the runtime
 * runs it before the first instance or static member is used, so getters and GetDefaultBrush
 * always find that text ready.
 */
using System;
using System.Linq;
using System.Windows.Media;
using BoardUtilities;
using System.Windows;
using System.Reflection;
using Procedures;
using BoardSharedStructures;
using BoardBaseClasses;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using BoardUtilities.Globalization;
using System.ComponentModel;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Configurazione di un controllo DataView.
	/// </summary>
	[Serializable()]
	public sealed class DataViewConfigurationProperties : ControlConfigurationProperties, IDataViewConfigurationProperties
	{
		/// <summary>
		/// Defaults for the solid colour properties, written in the text form BrushConverter
		/// accepts: ARGB hex or a named colour. Each string is used both as a property getter's
		/// fallback and by GetDefaultBrush, so a change here moves both paths together.
		/// </summary>
		private const string CellBackgroundDefaultValue = "#FFFFFFFF";
		private const string TotalBackgroundDefaultValue = "#FFD3E4F9";
		private const string HeaderBorderDefaultValue = "#FF445F97";
		private const string BorderDefaultValue = "#FFBFBFBF";
		/// <summary>
		/// A named colour rather than hex; BrushConverter resolves both forms.
		/// </summary>
		private const string GroupByForegroundDefaultValue = "White";
		/// <summary>
		/// Hex colour parsing ignores case, so the lowercase alpha digits here parse like the
		/// uppercase ones elsewhere.
		/// </summary>
		private const string EditingEnabledBackgroundDefaultValue = "#ffFFFACD";
		private const string HighlightedBackgroundDefaultValue = "#FFF4F6F7";
		private const string HeaderForegroundDefaultValue = "White";
		private const string TotalForegroundDefaultValue = "#FF310000";
		private const string GrandTotalForegroundDefaultValue = "White";
		/// <summary>
		/// The three data-entry foregrounds share one value but are separate constants, so each can
		/// be changed on its own.
		/// </summary>
		private const string DataEntryCellForegroundDefaultValue = "#FFA83D07";
		private const string DataEntryGrandTotalForegroundDefaultValue = "#FFA83D07";
		private const string DataEntryTotalForegroundDefaultValue = "#FFA83D07";
		private const string ForegroundDefaultValue = "#FF272727";


		#region Properties che verranno inserite successivamente in ControlConfigurationProperties
		/// <summary>
		/// Plain fields rather than the object/string pairs used by the formatting settings, so
		/// binary serialization of this class stores these objects as they are.
		/// </summary>
		Procedures.OnOpenCoreProcedure m_OnOpenCoreProcedure;
        BoardUtilities.GuidDoubleHashtable m_ColumnsWidths;
        #region Section for properties serialization code

		/// <summary>
		/// Maps each DataViewPropertiesEnum value to the name of the matching public Brush property
		/// of this class. The name must equal the property name exactly, because the Grid setters
		/// and ResetAllPropertiesToDefault pass it to GetProperty and call SetValue on the result.
		/// EDITABLEBACKGROUND maps to EditingEnabledBackground, not to a name built from the enum.
		/// NOTSELECTED yields an empty string, and any value without a case falls out of the switch
		/// and throws.
		/// </summary>
		public static string FromEnumToProperty(DataViewPropertiesEnum value)
		{
			switch (value)
			{
				case DataViewPropertiesEnum.GROUPBYFOREGROUND:
					return "GroupByForeground";
				case DataViewPropertiesEnum.GROUPBYBACKGROUND:
					return "GroupByBackground";
				case DataViewPropertiesEnum.FOREGROUND:
					return "Foreground";
				case DataViewPropertiesEnum.BORDER:
					return "Border";
				case DataViewPropertiesEnum.HEADERBORDER:
					return "HeaderBorder";
				case DataViewPropertiesEnum.CELLBACKGROUND:
					return "CellBackground";
				case DataViewPropertiesEnum.GRIDFOREGROUND :
					return "GridForeground";
				case DataViewPropertiesEnum.GRIDBACKGROUND:
					return "GridBackground";
				case DataViewPropertiesEnum.EDITABLEBACKGROUND:
					return "EditingEnabledBackground";
				case DataViewPropertiesEnum.HEADERFOREGROUND:
					return "HeaderForeground";
				case DataViewPropertiesEnum.HEADERBACKGROUND:
					return "HeaderBackground";
				case DataViewPropertiesEnum.TOTALFOREGROUND:
					return "TotalForeground";
				case DataViewPropertiesEnum.TOTALBACKGROUND:
					return "TotalBackground";
				case DataViewPropertiesEnum.GRANDTOTALFOREGROUND:
					return "GrandTotalForeground";
				case DataViewPropertiesEnum.GRANDTOTALBACKGROUND:
					return "GrandTotalBackground";
				case DataViewPropertiesEnum.HIGHLIGHTEDBACKGROUND:
					return "HighlightedBackground";
				case DataViewPropertiesEnum.DATAENTRYCELLFOREGROUND:
					return "DataEntryCellForeground";
				case DataViewPropertiesEnum.DATAENTRYTOTALFOREGROUND:
					return "DataEntryTotalForeground";
				case DataViewPropertiesEnum.DATAENTRYGRANDTOTALFOREGROUND:
					return "DataEntryGrandTotalForeground";
				case DataViewPropertiesEnum.NOTSELECTED:
					return string.Empty;
				
			}
			// Reached only for values with no case above; the message is passed through
			// Localize.Me before the exception is built.
			throw new BoardClientException(Localize.Me("DataView Property not found"));
		}

		/// <summary>
		/// Returns the default brush for one enum value. Solid defaults are parsed from the hex or
		/// named strings with BrushConverter. The three gradient defaults are parsed back from the
		/// XAML text the static constructor produced, so each call yields a new LinearGradientBrush
		/// for them. NOTSELECTED has no case here and, like any unlisted value, ends in the
		/// exception below.
		/// </summary>
		public static Brush GetDefaultBrush(DataViewPropertiesEnum value)
		{
			BrushConverter brushConverter = new BrushConverter();
			switch (value)
			{
				case DataViewPropertiesEnum.GROUPBYFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(GroupByForegroundDefaultValue);
				case DataViewPropertiesEnum.GROUPBYBACKGROUND:
					// The stored default is markup, not a colour string, so XamlReader.Parse is
					// needed to rebuild the LinearGradientBrush that XamlWriter.Save wrote.
					return (Brush)XamlReader.Parse(GroupByBackgroundDefaultValue);
				case DataViewPropertiesEnum.BORDER:
					return (Brush)brushConverter.ConvertFromString(BorderDefaultValue);
				// The grid-wide entries return the shared Brushes.Black and Brushes.White
				// instances instead of parsing a constant.
				case DataViewPropertiesEnum.GRIDFOREGROUND :
					return Brushes.Black;
				case DataViewPropertiesEnum.GRIDBACKGROUND:
					return Brushes.White;
				case DataViewPropertiesEnum.HIGHLIGHTEDBACKGROUND:
					return (Brush)brushConverter.ConvertFromString(HighlightedBackgroundDefaultValue);
				case DataViewPropertiesEnum.EDITABLEBACKGROUND:
					return (Brush)brushConverter.ConvertFromString(EditingEnabledBackgroundDefaultValue);
				case DataViewPropertiesEnum.FOREGROUND:
					return (Brush)brushConverter.ConvertFromString(ForegroundDefaultValue);
				case DataViewPropertiesEnum.CELLBACKGROUND:
					return (Brush)brushConverter.ConvertFromString(CellBackgroundDefaultValue);
                case DataViewPropertiesEnum.HEADERFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(HeaderForegroundDefaultValue);
				case DataViewPropertiesEnum.HEADERBACKGROUND:
					return (Brush)XamlReader.Parse(HeaderBackgroundDefaultValue);
				case DataViewPropertiesEnum.TOTALFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(TotalForegroundDefaultValue);
				case DataViewPropertiesEnum.TOTALBACKGROUND:
					return (Brush)brushConverter.ConvertFromString(TotalBackgroundDefaultValue);
				case DataViewPropertiesEnum.GRANDTOTALFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(GrandTotalForegroundDefaultValue);
				case DataViewPropertiesEnum.GRANDTOTALBACKGROUND:
					return (Brush)XamlReader.Parse(GrandTotalBackgroundDefaultValue);
				case DataViewPropertiesEnum.DATAENTRYCELLFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(DataEntryCellForegroundDefaultValue);
				case DataViewPropertiesEnum.DATAENTRYTOTALFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(DataEntryTotalForegroundDefaultValue);
				case DataViewPropertiesEnum.DATAENTRYGRANDTOTALFOREGROUND:
					return (Brush)brushConverter.ConvertFromString(DataEntryGrandTotalForegroundDefaultValue);
				case DataViewPropertiesEnum.HEADERBORDER:
					return (Brush)brushConverter.ConvertFromString(HeaderBorderDefaultValue);				
			}
			throw new BoardClientException(Localize.Me("DataView Property not found"));
		}

		/// <summary>
		/// Gives the base class the text form of the transparent brush as the default background,
		/// matching the string form in which the other defaults here are kept.
		/// </summary>
		protected override string GetDefaultBackground()
        {
            return Brushes.Transparent.ToString();
        }
        #endregion

        /// <summary>
        /// Follows the ShouldSerialize naming pattern that System.ComponentModel looks for, so
        /// OnOpenCoreProcedure is written only once a procedure has been assigned; a null value is
        /// left out.
        /// </summary>
        public bool ShouldSerializeOnOpenCoreProcedure()
        {
            return !(m_OnOpenCoreProcedure == null);
        }

        /// <summary>
        /// The setter stores the reference as given, null included, and raises the change
        /// notification on every assignment, even when the value is the same.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OnOpenCoreProcedure OnOpenCoreProcedure
        {
            get
            {
                return m_OnOpenCoreProcedure;
            }
            set
            {
                m_OnOpenCoreProcedure = value;
                NotifyPropertyChanged("OnOpenCoreProcedure");
            }
        }

        /// <summary>
        /// The getter creates an empty table on first read and keeps it, so callers never receive
        /// null. Assigning null is allowed, and the next read then replaces it with a new empty
        /// table.
        /// </summary>
        [DataMember()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        /// <summary>
        /// Hashtable di larghezze per colonne in base al liv di nesting(OBSOLETE)
        /// </summary>
        public GuidDoubleHashtable ColumnsWidths
        {
            get
            {
                return m_ColumnsWidths ?? (m_ColumnsWidths = new GuidDoubleHashtable());
            }
            set
            {
                m_ColumnsWidths = value;
                NotifyPropertyChanged("ColumnsWidths");
            }
        }
        #endregion

        #region DataView specific properties
            #region Font properties
		/// <summary>
		/// The font family, style and weight use the object/string pair: the resolved value sits in
		/// a field excluded from serialization, while the string in the companion field is kept.
		/// The last argument is the fallback in text form, taken from _defaultFontFamily,
		/// _defaultFontStyle and _defaultFontWeight below.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public FontFamily FontFamily
		{
			get
			{
				return (FontFamily)GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily);
			}
			set
			{
				SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily");
			}
		}

        /// <summary>
        /// Unlike the other font settings, the size is a plain double field with no string
        /// companion. Its initial 11.0 matches the DefaultValue attribute, and the setter stores
        /// any value, zero and negative included, without checks.
        /// </summary>
        [DefaultValue(11.0)]
        [IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
				NotifyPropertyChanged("FontSize");
			}

		}

		/// <summary>
		/// Resolves through the same pair as FontFamily, with the text Normal as fallback; the
		/// result is unboxed to the FontStyle struct.
		/// </summary>
		[IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle FontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle);
			}
			set
			{
				SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle");
			}
		}

		[IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight FontWeight
		{
			get
			{
				return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight);
			}
			set
			{
				SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight");
			}
		}

		/// <summary>
		/// Carries no state: reads always give null and assigned values are discarded. It is hidden
		/// from designer serialization and marked to skip change tracking.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[SkipChangeTracking()]
		public string DefaultFontFamily
		{
			get { return null; }
			set { }
		}

		#region Variables - DataView font properties

		/// <summary>
		/// Runtime font values, excluded from binary serialization; the string fields beside them
		/// are the part that is carried over.
		/// </summary>
		[NonSerialized()]
		private object _fontFamily;
		private String _fontFamilyName;

		[NonSerialized()]
		private object _fontStyle;
		private String _fontStyleName;

		[NonSerialized()]
		private object _fontWeight;
		private String _fontWeightName;

		/// <summary>
		/// Fallbacks in text form for the font getters. As instance fields with no NonSerialized
		/// mark, they are serialized with the object, as is _fontSize.
		/// </summary>
		double _fontSize = 11.0;
		string _defaultFontFamily = "Segoe UI";
		string _defaultFontStyle = "Normal";
		string _defaultFontWeight = "Normal";
		#endregion

			#endregion


		/// <summary>
		/// Each bool setting below follows one pattern. The getter passes its cached object field,
		/// typeof(bool), the stored string and a default written as the text false or true, then
		/// unboxes the result. In every case that text agrees with the DefaultValue attribute,
		/// which designer serialization uses to skip unchanged values, so a change to one must be
		/// matched in the other.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool SlidingToolbarHidden
		{
			get
			{
				return (bool)GetPropertyValue(ref m_SlidingToolbarHidden, typeof(bool), m_SlidingToolbarHiddenName, "false");
			}
			set
			{
				SetPropertyValue(ref m_SlidingToolbarHidden, ref m_SlidingToolbarHiddenName, value, "SlidingToolbarHidden");
			}
		}

		/// <summary>
		/// Same bool pattern, but hidden from designer serialization, unlike its neighbours. The
		/// companion string field keeps its own spelling, _verticalAlignColumnWidthPropagatenName.
		/// </summary>
		[DefaultValue(false)]
		[IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool VerticalAlignColumnWidthPropagate
		{
			get
			{
				return (bool)GetPropertyValue(ref _verticalAlignColumnWidthPropagate, typeof(bool), _verticalAlignColumnWidthPropagatenName, "false");
			}
			set
			{
				SetPropertyValue(ref _verticalAlignColumnWidthPropagate, ref _verticalAlignColumnWidthPropagatenName, value, "VerticalAlignColumnWidthPropagate");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool AlternateRowHighlightingDisabled
		{
			get
			{
				return (bool)GetPropertyValue(ref m_AlternateRowHighlightingDisabled, typeof(bool), m_AlternateRowHighlightingDisabledName, "false");
			}
			set
			{
				SetPropertyValue(ref m_AlternateRowHighlightingDisabled, ref m_AlternateRowHighlightingDisabledName, value, "AlternateRowHighlightingDisabled");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool ShowImagesOnTotals
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowImagesOnTotals, typeof(bool), m_ShowImagesOnTotalsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_ShowImagesOnTotals, ref m_ShowImagesOnTotalsName, value, "ShowImagesOnTotals");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool ShowOnlyGrandTotal
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowOnlyGrandTotal, typeof(bool), m_ShowOnlyGrandTotalName, "false");
			}
			set
			{
				SetPropertyValue(ref m_ShowOnlyGrandTotal, ref m_ShowOnlyGrandTotalName, value, "ShowOnlyGrandTotal");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool HideScrollBars
		{
			get
			{
				return (bool)GetPropertyValue(ref m_HideScrollBars, typeof(bool), m_HideScrollBarsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_HideScrollBars, ref m_HideScrollBarsName, value, "HideScrollBars");
			}
		}

		/// <summary>
		/// Lets designer serialization skip LinkedDataView while the resolved value equals
		/// Guid.Empty, the getter's fallback; any other Guid is written.
		/// </summary>
		public bool ShouldSerializeLinkedDataView()
		{
			return LinkedDataView != Guid.Empty;
		}

		/// <summary>
		/// Stored in the same pair as the bool settings, with the text of Guid.Empty as fallback
		/// and an unboxing cast to Guid. There is no DefaultValue attribute;
		/// ShouldSerializeLinkedDataView above decides instead.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Guid LinkedDataView
		{
			get
			{
				return (Guid)GetPropertyValue(ref m_LinkedDataView, typeof(Guid), m_LinkedDataViewName, Guid.Empty.ToString());
			}
			set
			{
				SetPropertyValue(ref m_LinkedDataView, ref m_LinkedDataViewName, value, "LinkedDataView");
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool HideHeader
		{
			get
			{
				return (bool)GetPropertyValue(ref m_HideHeader, typeof(bool), m_HideHeaderName, "false");
			}
			set
			{
				SetPropertyValue(ref m_HideHeader, ref m_HideHeaderName, value, "HideHeader");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(true)]
		public bool AllowColumnResize
		{
			get
			{
				return (bool)GetPropertyValue(ref m_AllowColumnResize, typeof(bool), m_AllowColumnResizeName, "true");
			}
			set
			{
				SetPropertyValue(ref m_AllowColumnResize, ref m_AllowColumnResizeName, value, "AllowColumnResize");
			}
		}
		
		/// <summary>
		/// Marked Obsolete with the error flag set, so any compiled reference to it fails to build,
		/// while the member stays on the type. Reads give 0.0 and a write only raises the change
		/// notification. XmlIgnore keeps XmlSerializer from reading or writing it.
		/// </summary>
		[DefaultValue(0.0)]
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Non piu' usato", true)]
		public double MinRowHeight
		{
			get { return 0.0; }
			set { NotifyPropertyChanged("MinRowHeight"); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool UnbalancedHierarchies
		{
			get
			{
				return (bool)GetPropertyValue(ref m_UnbalancedHierarchies, typeof(bool), m_UnbalancedHierarchiesName, "false");
			}
			set
			{
				SetPropertyValue(ref m_UnbalancedHierarchies, ref m_UnbalancedHierarchiesName, value, "UnbalancedHierarchies");
			}
		}

		[IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[DefaultValue(false)]
		public bool FlatHeader
		{
			get
			{
				return (bool)GetPropertyValue(ref m_FlatHeader, typeof(bool), m_FlatHeaderName, "false");
			}
			set
			{
				SetPropertyValue(ref m_FlatHeader, ref m_FlatHeaderName, value, "FlatHeader");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool FlattenGroups
		{
			get
			{
				return (bool)GetPropertyValue(ref m_FlattenGroups, typeof(bool), m_FlattenGroupsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_FlattenGroups, ref m_FlattenGroupsName, value, "FlattenGroups");
			}
		}

		[IsFormattingSetting()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[DefaultValue(true)]
		public bool ShowEntityNameInGroup
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowEntityNameInGroup, typeof(bool), m_ShowEntityNameInGroupName, "true");
			}
			set
			{
				SetPropertyValue(ref m_ShowEntityNameInGroup, ref m_ShowEntityNameInGroupName, value, "ShowEntityNameInGroup");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool CanInsertNewMember
		{
			get
			{
				return (bool)GetPropertyValue(ref m_CanInsertNewMember, typeof(bool), m_CanInsertNewMemberName, "false");
			}
			set
			{
				SetPropertyValue(ref m_CanInsertNewMember, ref m_CanInsertNewMemberName, value, "CanInsertNewMember");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool DisableInCellDataEntryBasedOn
		{
			get
			{
				return (bool)GetPropertyValue(ref m_DisableInCellDataEntryBasedOn, typeof(bool), m_DisableInCellDataEntryBasedOnName, "false");
			}
			set
			{
				SetPropertyValue(ref m_DisableInCellDataEntryBasedOn, ref m_DisableInCellDataEntryBasedOnName, value, "DisableInCellDataEntryBasedOn");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(true)]
		public bool ApplyRowFormattingToDrill
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ApplyRowFormattingToDrill, typeof(bool), m_ApplyRowFormattingToDrillName, "true");
			}
			set
			{
				SetPropertyValue(ref m_ApplyRowFormattingToDrill, ref m_ApplyRowFormattingToDrillName, value, "ApplyRowFormattingToDrill");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(true)]
		public bool WrapHeaders
		{
			get
			{
				return (bool)GetPropertyValue(ref m_WrapHeaders, typeof(bool), m_WrapHeadersName, "true");
			}
			set
			{
				SetPropertyValue(ref m_WrapHeaders, ref m_WrapHeadersName, value, "WrapHeaders");
			}
		}

        [IsFormattingSetting()]
        [DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool WrapRowHeaders
		{
			get
			{
				return (bool)GetPropertyValue(ref m_WrapRowHeaders, typeof(bool), m_WrapRowHeadersName, "false");
			}
			set
			{
				SetPropertyValue(ref m_WrapRowHeaders, ref m_WrapRowHeadersName, value, "WrapRowHeaders");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool WrapTextColumns
		{
			get
			{
				return (bool)GetPropertyValue(ref m_WrapTextColumns, typeof(bool), m_WrapTextColumnsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_WrapTextColumns, ref m_WrapTextColumnsName, value, "WrapTextColumns");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool ShowTotalsOnExpandedGroups
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowTotalsOnExpandedGroups, typeof(bool), m_ShowTotalsOnExpandedGroupsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_ShowTotalsOnExpandedGroups, ref m_ShowTotalsOnExpandedGroupsName, value, "ShowTotalsOnExpandedGroups");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool DisableGroupByAlerts
		{
			get
			{
				return (bool)GetPropertyValue(ref m_DisableGroupByAlerts, typeof(bool), m_DisableGroupByAlertsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_DisableGroupByAlerts, ref m_DisableGroupByAlertsName, value, "DisableGroupByAlerts");
			}
		}

		/// <summary>
		/// Same pair pattern with an int target and the text 0 as fallback; no range is enforced on
		/// set, so negative levels are stored as given.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(0)]
		public int FlattenLevel
		{
			get
			{
				return (int)GetPropertyValue(ref m_FlattenLevel, typeof(int), m_FlattenLevelName, "0");
			}
			set
			{
				SetPropertyValue(ref m_FlattenLevel, ref m_FlattenLevelName, value, "FlattenLevel");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(true)]
		public bool ShowHorizontalLines
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowHorizontalLines, typeof(bool), m_ShowHorizontalLinesName, "true");
			}
			set
			{
				SetPropertyValue(ref m_ShowHorizontalLines, ref m_ShowHorizontalLinesName, value, "ShowHorizontalLines");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(true)]
		public bool ShowVerticalLines
		{
			get
			{
				return (bool)GetPropertyValue(ref m_ShowVerticalLines, typeof(bool), m_ShowVerticalLinesName, "true");
			}
			set
			{
				SetPropertyValue(ref m_ShowVerticalLines, ref m_ShowVerticalLinesName, value, "ShowVerticalLines");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool DisableDefaultRowFormatter
		{
			get
			{
				return (bool)GetPropertyValue(ref m_DisableDefaultRowFormatter, typeof(bool), m_DisableDefaultRowFormatterName, "false");
			}
			set
			{
				SetPropertyValue(ref m_DisableDefaultRowFormatter, ref m_DisableDefaultRowFormatterName, value, "DisableDefaultRowFormatter");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool PrintColors
		{
			get
			{
				return (bool)GetPropertyValue(ref m_PrintColors, typeof(bool), m_PrintColorsName, "false");
			}
			set
			{
				SetPropertyValue(ref m_PrintColors, ref m_PrintColorsName, value, "PrintColors");
			}
		}

        /// <summary>
        /// Brush settings follow the pair pattern with typeof(Brush) and a colour constant from the
        /// top of the class as fallback. The getter's default and the brush GetDefaultBrush returns
        /// for the same property therefore come from the same text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting()]
		public Brush CellBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_CellBackground, typeof(Brush), m_CellBackgroundName, CellBackgroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_CellBackground, ref m_CellBackgroundName, value, "CellBackground");
			}
		}

		#region Disabled RowSelectorBackground
		/// <summary>
		/// Same obsolete-as-error treatment as MinRowHeight: reads return the shared transparent
		/// brush, and writes only raise the notification.
		/// </summary>
		[XmlIgnore]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Infragistics 9.2 ha reso inusabile questa property", true)]
        public Brush RowSelectorBackground
		{
            get { return Brushes.Transparent; }
            set { NotifyPropertyChanged("RowSelectorBackground"); }
        }
		#endregion

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
        public Brush HighlightedBackground
        {
            get
            {
				return (Brush)GetPropertyValue(ref m_HighlightedBackground, typeof(Brush), m_HighlightedBackgroundName, HighlightedBackgroundDefaultValue);
            }
            set
            {
				SetPropertyValue(ref m_HighlightedBackground, ref m_HighlightedBackgroundName, value, "HighlightedBackground");
            }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush DataEntryGrandTotalForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_DataEntryGrandTotalForeground, typeof(Brush), m_DataEntryGrandTotalForegroundName, DataEntryGrandTotalForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_DataEntryGrandTotalForeground, ref m_DataEntryGrandTotalForegroundName, value, "DataEntryGrandTotalForeground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush GroupByForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_GroupByForeground, typeof(Brush), m_GroupByForegroundName, GroupByForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_GroupByForeground, ref m_GroupByForegroundName, value, "GroupByForeground");
			}
		}

		/// <summary>
		/// GroupByBackground, HeaderBackground and GrandTotalBackground are the only getters that
		/// pass a fifth argument, true. They are also the only ones whose fallback is XAML text
		/// from the static constructor rather than a colour string.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush GroupByBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_GroupByBackground, typeof(Brush), m_GroupByBackgroundName, GroupByBackgroundDefaultValue, true);
			}
			set
			{
				SetPropertyValue(ref m_GroupByBackground, ref m_GroupByBackgroundName, value, "GroupByBackground");
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush DataEntryTotalForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_DataEntryTotalForeground, typeof(Brush), m_DataEntryTotalForegroundName, DataEntryTotalForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_DataEntryTotalForeground, ref m_DataEntryTotalForegroundName, value, "DataEntryTotalForeground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush Foreground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_Foreground, typeof(Brush), m_ForegroundName, ForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_Foreground, ref m_ForegroundName, value, "Foreground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush HeaderBorder
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_HeaderBorder, typeof(Brush), m_HeaderBorderName, HeaderBorderDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_HeaderBorder, ref m_HeaderBorderName, value, "HeaderBorder");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush Border
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_Border, typeof(Brush), m_BorderName, BorderDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_Border, ref m_BorderName, value, "Border");
			}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush DataEntryCellForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_DataEntryCellForeground, typeof(Brush), m_DataEntryCellForegroundName, DataEntryCellForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_DataEntryCellForeground, ref m_DataEntryCellForegroundName, value, "DataEntryCellForeground");
			}
		}


		#region SIDE-EFFECTED PROPERTIES
		/// <summary>
		/// Writes fan out. After the brush is stored, a null value resets every non-grid property
		/// whose name contains Foreground to its default, and any other brush is copied by
		/// reflection onto each of those properties. Assigning GridForeground can therefore
		/// overwrite up to eight separately configured colours in one step.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush GridForeground
		{
			get
			{
				// The fallback passed is null, typed as LinearGradientBrush; unlike the other
				// brushes, the Grid properties have no colour constant of their own.
				return (Brush)GetPropertyValue(ref m_GridFg, typeof(Brush), m_GridFgName, (LinearGradientBrush)null);
			}
			set
			{
				SetPropertyValue(ref m_GridFg, ref m_GridFgName, value, "GridForeground");
				// A null value resets rather than spreads, so clearing the grid foreground puts
				// every foreground back to the constants above instead of leaving the last shared
				// brush in place.
				if (value == null)
				{
					ResetAllPropertiesToDefault("Foreground");
				}
				else
				{
					// Over the values FromEnumToProperty maps, the filter keeps GroupByForeground,
					// Foreground, HeaderForeground, TotalForeground, GrandTotalForeground and the
					// three DataEntry foregrounds, eight in all. GridForeground is excluded by the
					// Grid prefix, which keeps this setter from calling itself without end, and
					// NOTSELECTED's empty name fails the Contains test.
					Array values = Enum.GetValues(typeof(DataViewPropertiesEnum));
					foreach (DataViewPropertiesEnum ind in values)
					{
						string propName = FromEnumToProperty(ind);
						if (!propName.StartsWith("Grid") && 
							propName.Contains("Foreground") &&
							!propName.Contains("HighlightedBackground"))
						{
							// SetValue goes through each public setter, so every target runs its
							// own SetPropertyValue and is handed the same brush reference.
							PropertyInfo prop = this.GetType().GetProperty(propName);
							prop.SetValue(this, value, null);
						}
					}
				}
				// Raised after the fan-out, so listeners to GridForeground see the dependent
				// properties already updated.
				NotifyPropertyChanged("GridForeground");
			}
		}

		/// <summary>
		/// Same fan-out as GridForeground, applied to names containing Background; a null value
		/// resets that family to its defaults.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush GridBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_GridBg, typeof(Brush), m_GridBgName, (LinearGradientBrush)null);
			}
			set
			{
				SetPropertyValue(ref m_GridBg, ref m_GridBgName, value, "GridBackground");

				// With null, the gradient-backed backgrounds get their defaults rebuilt from XAML
				// by GetDefaultBrush, while the solid ones are parsed from their colour constants.
				if (value == null)
				{
					ResetAllPropertiesToDefault("Background");
				}
				else
				{
					// Over the mapped values the filter keeps GroupByBackground, CellBackground,
					// EditingEnabledBackground, HeaderBackground, TotalBackground,
					// GrandTotalBackground and HighlightedBackground, seven in all; GridBackground
					// is skipped by its prefix.
					Array values = Enum.GetValues(typeof(DataViewPropertiesEnum));
					foreach (DataViewPropertiesEnum ind in values)
					{
						string propName = FromEnumToProperty(ind);
						if (!propName.StartsWith("Grid") &&
							propName.Contains("Background"))
						{
							PropertyInfo prop = this.GetType().GetProperty(propName);
							// The gradient-backed backgrounds also receive the given brush,
							// replacing their gradient defaults until a null grid background
							// resets them.
							prop.SetValue(this, value, null);
						}
					}
				}
				NotifyPropertyChanged("GridBackground");
			}

		}

		/// <summary>
		/// Puts each brush property whose name contains the filter back to the brush
		/// GetDefaultBrush returns for it, setting it through its public setter by reflection. The
		/// grid entries are skipped first. GridForeground contains Foreground, and setting it to
		/// its Brushes.Black default would re-enter its setter with a non-null brush and spread
		/// black over every foreground, undoing the reset. NOTSELECTED's empty name contains no
		/// non-empty filter, so GetDefaultBrush, which has no case for it, is not reached. An empty
		/// filter would match it and throw.
		/// </summary>
		private void ResetAllPropertiesToDefault(string filter)
		{
			foreach (DataViewPropertiesEnum ind in Enum.GetValues(typeof(DataViewPropertiesEnum)))
			{
				if (ind == DataViewPropertiesEnum.GRIDBACKGROUND || ind == DataViewPropertiesEnum.GRIDFOREGROUND)
					continue;
				string propName = FromEnumToProperty(ind);
				if (propName.Contains(filter))
				{
					Brush defaultBrush = GetDefaultBrush(ind);
					PropertyInfo prop = this.GetType().GetProperty(propName);
					prop.SetValue(this, defaultBrush, null);
				}
			}
		}
		#endregion

		/// <summary>
		/// Listed in the enum as EDITABLEBACKGROUND; FromEnumToProperty must keep returning this
		/// exact name for the grid setters and the reset to reach it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush EditingEnabledBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_EditingEnabledBackground, typeof(Brush), m_EditingEnabledBackgroundName, EditingEnabledBackgroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_EditingEnabledBackground, ref m_EditingEnabledBackgroundName, value, "EditingEnabledBackground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush TotalBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_TotalBackground, typeof(Brush), m_TotalBackgroundName, TotalBackgroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_TotalBackground, ref m_TotalBackgroundName, value, "TotalBackground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush TotalForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_TotalForeground, typeof(Brush), m_TotalForegroundName, TotalForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_TotalForeground, ref m_TotalForegroundName, value, "TotalForeground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush GrandTotalForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_GrandTotalForeground, typeof(Brush), m_GrandTotalForegroundName, GrandTotalForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_GrandTotalForeground, ref m_GrandTotalForegroundName, value, "GrandTotalForeground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush HeaderForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_HeaderForeground, typeof(Brush), m_HeaderForegroundName, HeaderForegroundDefaultValue);
			}
			set
			{
				SetPropertyValue(ref m_HeaderForeground, ref m_HeaderForegroundName, value, "HeaderForeground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush HeaderBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_HeaderBackground, typeof(Brush), m_HeaderBackgroundName, HeaderBackgroundDefaultValue, true);
			}
			set
			{
				SetPropertyValue(ref m_HeaderBackground, ref m_HeaderBackgroundName, value, "HeaderBackground");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		public Brush GrandTotalBackground
		{
			get
			{
				return (Brush)GetPropertyValue(ref m_GrandTotalBackground, typeof(Brush), m_GrandTotalBackgroundName, GrandTotalBackgroundDefaultValue, true);
			}
			set
			{
				SetPropertyValue(ref m_GrandTotalBackground, ref m_GrandTotalBackgroundName, value, "GrandTotalBackground");
			}
		}
		#endregion

		/// <summary>
		/// Builds the three gradient defaults once for the type. Each is a LinearGradientBrush
		/// running top to bottom, from StartPoint 0.5,0 to EndPoint 0.5,1 in relative coordinates,
		/// with one stop at offset 0 and one at offset 1, saved as XAML text. The brushes built
		/// here are locals and are discarded, so the getters take only the text as a fallback like
		/// every other default, and GetDefaultBrush parses a new brush from it on each call.
		/// </summary>
		static DataViewConfigurationProperties()
		{
			ColorConverter colorConverter = new ColorConverter();
			// This local shares its name with the static string field, so the assignment below
			// qualifies the field with the class name; unqualified, the name refers to the local
			// brush.
			LinearGradientBrush HeaderBackgroundDefaultValue = new LinearGradientBrush();
			HeaderBackgroundDefaultValue.StartPoint = new Point(0.5, 0);
			HeaderBackgroundDefaultValue.EndPoint = new Point(0.5, 1);

			// ColorConverter returns a boxed Color from hex text, hence the cast. With StartPoint
			// at the top, the stop at offset 0 gives the top colour and the stop at offset 1 the
			// bottom.
			HeaderBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF6C95CA"), 0));
			HeaderBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF567DB0"), 1));

			// XamlWriter.Save writes the brush, with its points and stops, as markup that
			// XamlReader.Parse in GetDefaultBrush turns back into an equivalent brush.
			DataViewConfigurationProperties.HeaderBackgroundDefaultValue = XamlWriter.Save(HeaderBackgroundDefaultValue);

			LinearGradientBrush GroupByBackgroundDefaultValue = new LinearGradientBrush();
			GroupByBackgroundDefaultValue.StartPoint = new Point(0.5, 0);
			GroupByBackgroundDefaultValue.EndPoint = new Point(0.5, 1);

			GroupByBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF749FCF"), 0));
			GroupByBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF7EA4D6"), 1));

			DataViewConfigurationProperties.GroupByBackgroundDefaultValue = XamlWriter.Save(GroupByBackgroundDefaultValue);

			LinearGradientBrush GrandTotalBackgroundDefaultValue = new LinearGradientBrush();
			GrandTotalBackgroundDefaultValue.StartPoint = new Point(0.5, 0);
			GrandTotalBackgroundDefaultValue.EndPoint = new Point(0.5, 1);

			GrandTotalBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF5A80B2"), 0));
			GrandTotalBackgroundDefaultValue.GradientStops.Add(new GradientStop((Color)colorConverter.ConvertFrom("#FF6C95CA"), 1));

			DataViewConfigurationProperties.GrandTotalBackgroundDefaultValue = XamlWriter.Save(GrandTotalBackgroundDefaultValue);
		}

		#region Variables - DataView Own Properties

		/// <summary>
		/// Backing pairs for the properties above. The object half holds the resolved value and is
		/// excluded from binary serialization by NonSerialized. The String half carries no such
		/// mark and is serialized with the class, so after deserialization only the string is
		/// carried over.
		/// </summary>
		[NonSerialized()]
		private object m_CellBackground;
		private String m_CellBackgroundName;

		[NonSerialized()]
		private object m_TotalBackground;
		private String m_TotalBackgroundName;

		[NonSerialized()]
		private object m_HeaderBorder;
		private String m_HeaderBorderName;

		[NonSerialized()]
		private object m_Border;
		private String m_BorderName;

		[NonSerialized()]
		private object m_GroupByBackground;
		private String m_GroupByBackgroundName;
		/// <summary>
		/// Assigned once by the static constructor and readonly afterwards, so all instances share
		/// one default text.
		/// </summary>
		private static readonly string GroupByBackgroundDefaultValue;

		[NonSerialized()]
		private object m_GroupByForeground;
		private String m_GroupByForegroundName;

		[NonSerialized()]
		private object m_EditingEnabledBackground;
		private String m_EditingEnabledBackgroundName;

		[NonSerialized()]
		private object m_HighlightedBackground;
		private String m_HighlightedBackgroundName;

		[NonSerialized()]
		private object m_AlternateRowHighlightingDisabled;
		private String m_AlternateRowHighlightingDisabledName;

		[NonSerialized()]
		private object m_SlidingToolbarHidden;
		private String m_SlidingToolbarHiddenName;

		[NonSerialized()]
		private object m_HideHeader;
		private String m_HideHeaderName;

		[NonSerialized()]
		private object m_AllowColumnResize;
		private String m_AllowColumnResizeName;

		[NonSerialized()]
		private object m_LinkedDataView;
		private String m_LinkedDataViewName;

		[NonSerialized()]
		private object m_ShowOnlyGrandTotal;
		private String m_ShowOnlyGrandTotalName;

		[NonSerialized()]
		private object m_ShowImagesOnTotals;
		private String m_ShowImagesOnTotalsName;

		[NonSerialized()]
		private object m_HideScrollBars;
		private String m_HideScrollBarsName;

		[NonSerialized()]
		private object m_UnbalancedHierarchies;
		private String m_UnbalancedHierarchiesName;

		[NonSerialized()]
		private object m_WrapHeaders;
		private String m_WrapHeadersName;

		[NonSerialized()]
		private object m_ApplyRowFormattingToDrill;
		private String m_ApplyRowFormattingToDrillName;

		[NonSerialized()]
		private object m_ShowTotalsOnExpandedGroups;
		private String m_ShowTotalsOnExpandedGroupsName;

		[NonSerialized()]
		private object m_WrapTextColumns;
		private String m_WrapTextColumnsName;

		[NonSerialized()]
		private object m_WrapRowHeaders;
		private String m_WrapRowHeadersName;


		[NonSerialized()]
		private object m_PrintColors;
		private String m_PrintColorsName;

		[NonSerialized()]
		private object m_ShowVerticalLines;
		private String m_ShowVerticalLinesName;

		[NonSerialized()]
		private object m_ShowHorizontalLines;
		private String m_ShowHorizontalLinesName;

		[NonSerialized()]
		private object m_DisableDefaultRowFormatter;
		private String m_DisableDefaultRowFormatterName;

		[NonSerialized()]
		private object m_FlattenLevel;
		private String m_FlattenLevelName;

		[NonSerialized()]
		private object m_DisableGroupByAlerts;
		private String m_DisableGroupByAlertsName;

		[NonSerialized()]
		private object m_FlatHeader;
		private String m_FlatHeaderName;

		[NonSerialized()]
		private object m_FlattenGroups;
		private String m_FlattenGroupsName;

		[NonSerialized()]
		private object m_ShowEntityNameInGroup;
		private String m_ShowEntityNameInGroupName;

		[NonSerialized()]
		private object m_CanInsertNewMember;
		private String m_CanInsertNewMemberName;

		[NonSerialized()]
		private object m_DisableInCellDataEntryBasedOn;
		private String m_DisableInCellDataEntryBasedOnName;

		[NonSerialized()]
		private object m_HeaderForeground;
		private String m_HeaderForegroundName;

		[NonSerialized()]
		private object m_TotalForeground;
		private String m_TotalForegroundName;

		[NonSerialized()]
		private object m_GrandTotalBackground;
		private String m_GrandTotalBackgroundName;
		/// <summary>
		/// Same as the GroupBy gradient default: static, readonly and filled only by the static
		/// constructor.
		/// </summary>
		private static readonly string GrandTotalBackgroundDefaultValue;

		[NonSerialized()]
		private object m_HeaderBackground;
		private String m_HeaderBackgroundName;
		private static readonly string HeaderBackgroundDefaultValue;

		[NonSerialized()]
		private object m_GrandTotalForeground;
		private String m_GrandTotalForegroundName;

		[NonSerialized()]
		private object m_DataEntryCellForeground;
		private String m_DataEntryCellForegroundName;

		[NonSerialized()]
		private object m_DataEntryGrandTotalForeground;
		private String m_DataEntryGrandTotalForegroundName;

		[NonSerialized()]
		private object m_DataEntryTotalForeground;
		private String m_DataEntryTotalForegroundName;

		[NonSerialized()]
		private object m_Foreground;
		private String m_ForegroundName;

		#region Side-Effected Properties Variables
		/// <summary>
		/// Pairs for the side-effected Grid properties, with the same layout as the others; their
		/// getters pass null as the fallback.
		/// </summary>
		[NonSerialized()]
		private object m_GridFg;
		private String m_GridFgName;

		[NonSerialized()]
		private object m_GridBg;
		private String m_GridBgName;
		#endregion


		[NonSerialized()]
		private object _verticalAlignColumnWidthPropagate;
		private String _verticalAlignColumnWidthPropagatenName;
		/// <summary>
		/// A plain bool with no string companion, serialized directly like _fontSize.
		/// </summary>
		private bool _enableAlertsDesaturation;

		/// <summary>
		/// Unlike the other bool settings, this one bypasses GetPropertyValue and SetPropertyValue:
		/// the getter returns the field and the setter notifies on every assignment. Its default
		/// false is simply the field's initial value, in line with the DefaultValue attribute.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[IsFormattingSetting()]
		[DefaultValue(false)]
		public bool EnableAlertsDesaturation
		{
			get
			{
				return _enableAlertsDesaturation;
			}
			set
			{
				_enableAlertsDesaturation = value;
				NotifyPropertyChanged("EnableAlertsDesaturation");
			}
		}
		#endregion

	}
}
