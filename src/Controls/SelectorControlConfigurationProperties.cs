/*
 * Holds the serializable settings of one selector: database, entity index, display mode, summary
 * or complete-list layout, orientation, active-only filter and separate font and color formatting
 * for the list and the summary. Each setter raises NotifyPropertyChanged with the property's own
 * name. Formatting values are kept as a non-serialized object plus a serialized string name, read
 * and written through GetPropertyValue and SetPropertyValue with a string default. The entity is
 * stored only as an index and resolved on every read against the data dictionary of
 * SelectedDatabase, with fallbacks when the database or index no longer matches.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;

namespace BoardToolbox.Controls
{
	[Serializable]
	public class SelectorControlConfigurationProperties : ControlConfigurationProperties
	{
		/// <summary>
		/// Both list and summary text start at size 11 until a FontSize or per-part setter changes
		/// them.
		/// </summary>
		private double _listFontSize = 11;
		private double _summaryFontSize = 11;

		private const string _defaultFontFamily = "Tahoma";
		private const string _defaultFontStyle = "Normal";
		private const string _defaultFontWeight = "Normal";
		/// <summary>
		/// Default foreground in the string form of the black brush, passed as the name default
		/// like the font defaults; it is readonly rather than const because ToString runs at
		/// runtime.
		/// </summary>
		readonly string _defaultForeground = Brushes.Black.ToString();

		// Mode d'affichage
		private Orientation _Orientation = Orientation.Vertical;

		/// <summary>
		/// -1 means no entity; GetEntity returns null for it.
		/// </summary>
		private int _selectedEntityIdx = -1;

		#region CodeDesc Properties
		/// <summary>
		/// Each formatting value has a [NonSerialized] object field plus a string name field, so
		/// binary serialization keeps only the name; both fields are passed by ref to
		/// GetPropertyValue and SetPropertyValue.
		/// </summary>
		[NonSerialized]
		private object _listFontFamily;
		private string _listFontFamilyName;
		
		[NonSerialized]
		private object _summaryFontFamily;
		private string _summaryFontFamilyName;

		[NonSerialized]
		private object _listFontStyle;
		private string _listFontStyleName;
		
		[NonSerialized]
		private object _summaryFontStyle;
		private string _summaryFontStyleName;

		[NonSerialized]
		private object _listFontWeight;
		private string _listFontWeightName;
		
		[NonSerialized]
		private object _summaryFontWeight;
		private string _summaryFontWeightName;

		[NonSerialized]
		private object _listForeground;
		private string _listForegroundName;
		
		[NonSerialized]
		private object _summaryForeground;
		private string _summaryForegroundName;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CodeDesc DisplayMode
		{
			get { return _displayMode; }
			set
			{
				_displayMode = value;
				NotifyPropertyChanged("DisplayMode");
			}
		}

		private CodeDesc _displayMode;
	    private bool _ShowOnlyActiveElements;
	    private string _selectedDatabase;
	    private bool _showCompleteList;

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool ShowOnlyActiveElements
		{
			get { return _ShowOnlyActiveElements; }
			set
			{
				_ShowOnlyActiveElements = value;
				NotifyPropertyChanged("ShowOnlyActiveElements");
			}
		}


		/// <summary>
		/// FontFamily, FontSize, FontStyle, FontWeight and Foreground are set-only and fan the
		/// value out to both list and summary; designer serialization hides them, so only the
		/// per-part values persist.
		/// </summary>
		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontFamily FontFamily
		{
			set
			{
				ListFontFamily = value;
				SummaryFontFamily = value;
				NotifyPropertyChanged("FontFamily");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[IsFormattingSetting]
		public double FontSize
		{
			set
			{
				ListFontSize = value;
				SummaryFontSize = value;
				NotifyPropertyChanged("FontSize");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontStyle FontStyle
		{
			set
			{
				ListFontStyle = value;
				SummaryFontStyle = value;
				NotifyPropertyChanged("FontStyle");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontWeight FontWeight
		{
			set
			{
				ListFontWeight = value;
				SummaryFontWeight = value;
				NotifyPropertyChanged("FontWeight");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Brush Foreground
		{
			set
			{
				ListForeground = value;
				SummaryForeground = value;
				NotifyPropertyChanged("Foreground");
			}
		}

		//HACK: début des format des composant
		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily ListFontFamily
		{
			get
			{
				// Passes the cached object by ref together with the stored name and the Tahoma
				// default, letting the base class rebuild the FontFamily when the cache is empty.
				return (FontFamily)GetPropertyValue(ref _listFontFamily, typeof(FontFamily), _listFontFamilyName,
													_defaultFontFamily);
			}
			set
			{
				SetPropertyValue(ref _listFontFamily, ref _listFontFamilyName, value, "ListFontFamily");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double ListFontSize
		{
			get { return _listFontSize; }
			set
			{
				_listFontSize = value;
				NotifyPropertyChanged("ListFontSize");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle ListFontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _listFontStyle, typeof(FontStyle), _listFontStyleName,
												   _defaultFontStyle);
			}
			set
			{
				SetPropertyValue(ref _listFontStyle, ref _listFontStyleName, value, "ListFontStyle");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight ListFontWeight
		{
			get
			{
				return (FontWeight)GetPropertyValue(ref _listFontWeight, typeof(FontWeight), _listFontWeightName,
													_defaultFontWeight);
			}
			set
			{
				SetPropertyValue(ref _listFontWeight, ref _listFontWeightName, value, "ListFontWeight");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush ListForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref _listForeground, typeof(Brush), _listForegroundName,
											   _defaultForeground);
			}
			set
			{
				SetPropertyValue(ref _listForeground, ref _listForegroundName, value, "ListForeground");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily SummaryFontFamily
		{
			get
			{
				return (FontFamily)GetPropertyValue(ref _summaryFontFamily, typeof(FontFamily), _summaryFontFamilyName,
													_defaultFontFamily);
			}
			set
			{
				SetPropertyValue(ref _summaryFontFamily, ref _summaryFontFamilyName, value, "SummaryFontFamily");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SummaryFontSize
		{
			get { return _summaryFontSize; }
			set
			{
				_summaryFontSize = value;
				NotifyPropertyChanged("SummaryFontSize");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle SummaryFontStyle
		{
			get
			{
				return (FontStyle)GetPropertyValue(ref _summaryFontStyle, typeof(FontStyle), _summaryFontStyleName,
												   _defaultFontStyle);
			}
			set
			{
				SetPropertyValue(ref _summaryFontStyle, ref _summaryFontStyleName, value, "SummaryFontStyle");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight SummaryFontWeight
		{
			get
			{
				return (FontWeight)GetPropertyValue(ref _summaryFontWeight, typeof(FontWeight), _summaryFontWeightName,
													_defaultFontWeight);
			}
			set
			{
				SetPropertyValue(ref _summaryFontWeight, ref _summaryFontWeightName, value, "SummaryFontWeight");
			}
		}

		[IsFormattingSetting]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush SummaryForeground
		{
			get
			{
				return (Brush)GetPropertyValue(ref _summaryForeground, typeof(Brush), _summaryForegroundName,
											   _defaultForeground);
			}
			set
			{
				SetPropertyValue(ref _summaryForeground, ref _summaryForegroundName, value, "SummaryForeground");
			}
		}
		#endregion

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string SelectedDatabase
		{
			get
			{
				// Reading an empty database adopts the current screen's DefaultDatabase and stores
				// it in the field without raising a notification, so the first read fixes the
				// value; with no current screen the empty value is returned.
				if (string.IsNullOrEmpty(_selectedDatabase) && BoardContext.Current.CurrentScreen != null)
				{
					_selectedDatabase = BoardContext.Current.CurrentScreen.DefaultDatabase;
				}

				return _selectedDatabase;
			}
			set
			{
				_selectedDatabase = value;
				NotifyPropertyChanged("SelectedDatabase");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool ShowCompleteList
		{
			get { return _showCompleteList; }
			set { _showCompleteList = value;
				NotifyPropertyChanged("ShowCompleteList");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Orientation Orientation
		{
			get { return _Orientation; }
			set
			{
				_Orientation = value;
				NotifyPropertyChanged("Orientation");
			}
		}

		/// <summary>
		/// Overridden only to pass through to the base Height, which the configurator sets to 25,
		/// 50 or 200 when the mode changes.
		/// </summary>
		public override double Height
		{
			get { return base.Height; }
			set { base.Height = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SelectedEntityIdx
		{
			get { return _selectedEntityIdx; }
			set 
			{ 
				_selectedEntityIdx = value;
				// The entity is resolved from the new index here, so assigning a non-cached entity
				// also forces summary mode; SelectedEntity is notified because it is derived from
				// the index.
				if (_selectedEntityIdx != -1 && SelectedEntity != null && SelectedEntity.Caching == false)
				{
					ShowCompleteList = false;
				}
				NotifyPropertyChanged("SelectedEntity");
				NotifyPropertyChanged("SelectedEntityIdx");
				NotifyPropertyChanged("MoreAggregateEntities");
			}
		}

		/// <summary>
		/// Only the index is persisted; the entity object is hidden and recomputed through
		/// GetEntity, and assigning null stores -1.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Entity SelectedEntity
		{
			get { return GetEntity(_selectedEntityIdx); }
			set
			{
				if (value == null)
				{
					SelectedEntityIdx = -1;
				}
				else
				{
					SelectedEntityIdx = value.Idx;
				}

			}
		}

		// Méthodes privées

		private Entity GetEntity(int selectedEntityIdx)
		{
			if (selectedEntityIdx == -1)
			{
				return null;
			}

			// Lookups require a known database list and a non-empty SelectedDatabase; reading
			// SelectedDatabase here can itself fill in the screen default.
			if (BoardContext.Current.AvailableDatabases == null ||
			    string.IsNullOrEmpty(SelectedDatabase))
			{
				return null;
			}
			// SelectedDatabase can be dynamically set, so it can be incorrect
			if (!BoardContext.Current.AvailableDatabases.Contains(SelectedDatabase))
			{
				return null;
			}

			if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.Count == 0) // SelectedDatabase can be Invalid, e.g. on panel change
			{
				return null;
			}

			// An index missing from the dictionary falls back to the first Entities_Normal entry:
			// with stored index 7 missing and Entities_Normal[0].Idx equal to 3, entity 3 is
			// returned while the stored index stays 7; an empty Entities_Normal yields null.
			if (!BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.ContainsKey(SelectedEntityIdx))
			{
				if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal.Count == 0)
				{
					return null;
				}
				selectedEntityIdx = BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal[0].Idx;
			}
			return BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities[selectedEntityIdx];
		}
	}
}
