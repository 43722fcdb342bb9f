/*
 * Holds the serializable settings of a trellis control: grid size, font and colour formatting, and
 * the database and entity it shows. Each formatting value that is a WPF object is kept twice, as a
 * [NonSerialized] object field and a serialized name string. These values are read and written
 * through the base class's GetPropertyValue and SetPropertyValue, with a default name supplied for
 * when none is stored. The data source is resolved on read against BoardContext.Current: the
 * database falls back to the current screen's default, and the entity is looked up by its stored
 * index in that database's data dictionary.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using BoardSharedStructures.BoardBaseClasses;
using BoardToolbox.Controls;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class TrellisControlConfigurationProperties:ControlConfigurationProperties
    {
        /// <summary>
        /// These default names go to GetPropertyValue when no name is stored. Foreground and
        /// HeaderBrush have their own defaults further down.
        /// </summary>
        private const string _defaultFontFamily = "Tahoma";
        private const string _defaultFontStyle = "Normal";
        private const string _defaultFontWeight = "Normal";

        /// <summary>
        /// Only the name strings are serialized, so after deserialization every object field starts
        /// out null.
        /// </summary>
        [NonSerialized]
        private object _fontFamily;
        private string _fontFamilyName;
        [NonSerialized]
        private object _fontStyle;
        private string _fontStyleName;
        [NonSerialized]
        private object _fontWeight;
        private string _fontWeightName;
        [NonSerialized]
        private object _foreground;
        private string _foregroundName;
        [NonSerialized]
        private object _headerBrush;
        private string _headerBrushName;

        /// <summary>
        /// Both counts default to a 3 by 3 grid.
        /// </summary>
        private int _ItemsPerRow = 3;
        private int _ItemsPerCol = 3;

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int ItemsPerRow
        {
            get { return _ItemsPerRow; }
            set
            {
                // Values below 1 are clamped: 0 or -4 becomes 1, while 5 stays 5. The notification
                // fires even when the value does not change.
                _ItemsPerRow = value > 0 ? value : 1;
                NotifyPropertyChanged("ItemsPerRow");
            }
        }
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]

        public int ItemsPerCol
         {
            // Uses the same clamping to a minimum of 1 as ItemsPerRow.
            get { return _ItemsPerCol; } set { _ItemsPerCol = value > 0 ? value : 1; NotifyPropertyChanged("ItemsPerCol"); }
        }


        /// <summary>
        /// When no brush name is stored, this falls back to the colour string in
        /// _defaultHeaderBrushName.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public Brush HeaderBrush { get { return (Brush)GetPropertyValue(ref _headerBrush, typeof(Brush), _headerBrushName, _defaultHeaderBrushName); } set { SetPropertyValue(ref _headerBrush, ref _headerBrushName, value, "HeaderBrush"); } }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily FontFamily { get { return (FontFamily)GetPropertyValue(
            ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily); }
            set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); } }


        /// <summary>
        /// FontSize is a plain double with no object and name pair and no clamping. It starts at
        /// 11.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle FontStyle { get { return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
              set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); } }


        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]

        public FontWeight FontWeight { get { return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
               set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); } }


        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush Foreground { get { return (Brush)GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground); } set { SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); } }

        private double _fontSize = 11d;

        /// <summary>
        /// The default foreground is kept as the string form of Brushes.Black so it can be passed
        /// as a default name like the others.
        /// </summary>
        private readonly string _defaultForeground = Brushes.Black.ToString();
        private string _defaultHeaderBrushName = "#FFA4C3EB";

        /// <summary>
        /// Stays empty until the SelectedDatabase getter or setter fills it.
        /// </summary>
        private string _selectedDatabase;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string SelectedDatabase
        {
            get
            {
                // An empty selection takes the current screen's DefaultDatabase.
                if(string.IsNullOrEmpty(_selectedDatabase) &&BoardContext.Current.CurrentScreen != null)
                {
                    _selectedDatabase = BoardContext.Current.CurrentScreen.DefaultDatabase;
                }
                else if (BoardContext.Current.CurrentScreen != null && BoardContext.Current.CurrentScreen.IsSynchronized)
                {
                    // On a synchronized screen, the screen's default replaces any set value on
                    // every read. With no current screen, the stored value is returned unchanged
                    // and may be null. Neither write raises a notification.
                    _selectedDatabase = BoardContext.Current.CurrentScreen.DefaultDatabase;
                }
                return _selectedDatabase;
            }
            set { _selectedDatabase = value; NotifyPropertyChanged("SelectedDatabase"); }
        }

        /// <summary>
        /// A value of -1 means no entity is selected.
        /// </summary>
        private int _selectedEntityIdx = -1;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual int SelectedEntityIdx
        {
            get { return _selectedEntityIdx; }
            set
            {
                _selectedEntityIdx = value;
                // SelectedEntity is derived from this index, so its bindings are told to refresh
                // along with the index itself.
                NotifyPropertyChanged("SelectedEntity"); NotifyPropertyChanged("SelectedEntityIdx"); NotifyPropertyChanged("MoreAggregateEntities");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Entity SelectedEntity
        {
            get
            {
                // Each check below returns null instead of throwing. The cases are: no selection,
                // no database list, a missing or unknown database name, or an empty entity
                // dictionary.
                if (_selectedEntityIdx == -1)
                {
                    return null;
                }
                if (BoardContext.Current.AvailableDatabases == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(SelectedDatabase) || BoardContext.Current.AvailableDatabases.Contains(SelectedDatabase) == false)
                {
                    return null;
                }
                if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.Count == 0)
                {
                    return null;
                }
                // A stale index, one that is no longer in the dictionary, is replaced with the
                // first normal entity, if there is one. This write happens inside a getter and raises no change
                // notification.
                if(BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.ContainsKey(SelectedEntityIdx)==false)
                {
                    if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal.Count == 0)
                    {
                        return null;
                    }
                    // Example: if stored index 7 is missing and the first normal entity has Idx 2,
                    // the index becomes 2 and Entities[2] is returned.
                    _selectedEntityIdx = BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal[0].Idx;
                }
                return BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities[SelectedEntityIdx];

            }
            set
            {
                if (value == null)
                {
                    // Clearing goes through SelectedEntityIdx so that the same notifications fire
                    // as for a real selection.
                    SelectedEntityIdx = -1;
                    return;
                }
                SelectedEntityIdx = value.Idx;

            }
        }
    }
}
