/*
 * Holds the formatting settings of a heatmap control: a flag for rotating group labels, and font
 * family, size, style, weight and foreground for row, column and group labels. Each font or brush
 * setting pairs a cached WPF object, kept in a field excluded from serialization, with a
 * serialized string name. The getter hands both, the target type and a string default to
 * GetPropertyValue, and the setter passes both fields by ref to SetPropertyValue together with the
 * property name. Sizes and the flag are plain fields whose setters assign the value and then call
 * NotifyPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Serializable, so every field not marked NonSerialized is written, the default strings
    /// included; formatter serialization runs no constructor on read, so those defaults come from
    /// the saved data rather than from the initializers below.
    /// </summary>
    [Serializable]
    public class HeatmapControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// Backs RotateGroupsLabels; a bool serializes as is and needs no name twin.
        /// </summary>
        private bool _rotateGroupsLabels;

        /// <summary>
        /// Cached FontFamily for row labels, typed as object and left out of serialization; only
        /// _rowsFontFamilyName is persisted.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _rowsFontFamily;

        /// <summary>
        /// Serialized string form of the row font family, handed to GetPropertyValue together with
        /// the cached object.
        /// </summary>
        [CanBeNull] private string _rowsFontFamilyName;

        [field: NonSerialized, CanBeNull]
        private object _rowsFontStyle;

        [CanBeNull] private string _rowsFontStyleName;

        [field: NonSerialized, CanBeNull]
        private object _rowsFontWeight;

        [CanBeNull] private string _rowsFontWeightName;

        /// <summary>
        /// Row foreground pair: the cached Brush is transient, and the name string is what
        /// persists.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _rowsForeground;

        [CanBeNull] private string _rowsForegroundName;

        /// <summary>
        /// Column label pairs follow the same object-plus-name pattern as the row ones.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _columnsFontFamily;

        [CanBeNull] private string _columnsFontFamilyName;

        [field: NonSerialized, CanBeNull]
        private object _columnsFontStyle;

        [CanBeNull] private string _columnsFontStyleName;

        [field: NonSerialized, CanBeNull]
        private object _columnsFontWeight;

        [CanBeNull] private string _columnsFontWeightName;

        [field: NonSerialized, CanBeNull]
        private object _columnsForeground;

        [CanBeNull] private string _columnsForegroundName;


        /// <summary>
        /// Group label pairs, same pattern.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _groupsFontFamily;

        [CanBeNull] private string _groupsFontFamilyName;


        [field: NonSerialized, CanBeNull]
        private object _groupsFontStyle;

        [CanBeNull] private string _groupsFontStyleName;

        [field: NonSerialized, CanBeNull]
        private object _groupsFontWeight;

        [CanBeNull] private string _groupsFontWeightName;

        [field: NonSerialized, CanBeNull]
        private object _groupsForeground;

        [CanBeNull] private string _groupsForegroundName;

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool RotateGroupsLabels
        {
            // Returns the stored flag, which is false until set because no initializer gives it
            // another value.
            get => _rotateGroupsLabels;
            // Assigns and notifies with no equality check, so listeners hear every assignment,
            // even of the same value.
            set
            {
                _rotateGroupsLabels = value;
                NotifyPropertyChanged("RotateGroupsLabels");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily RowsFontFamily
        {
            // The cache is passed by ref, which lets GetPropertyValue store a converted object in
            // it; _rowsDefaultFontFamily is the string fallback.
            get => (FontFamily)GetPropertyValue(ref _rowsFontFamily, typeof(FontFamily), _rowsFontFamilyName, _rowsDefaultFontFamily);
            set
            {
                // Both fields go by ref so the cached object and its name can be updated in one
                // call; the string is the name used for the change notice and must match the
                // property.
                SetPropertyValue(ref _rowsFontFamily, ref _rowsFontFamilyName, value, "RowsFontFamily");
            }
        }

        /// <summary>
        /// Sizes are raw doubles with no range check, so zero or negative values are stored and
        /// reported as given.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double RowsFontSize
        {
            get => _rowsFontSize;
            set
            {
                _rowsFontSize = value;

                NotifyPropertyChanged("RowsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle RowsFontStyle
        {
            // FontStyle is a struct, so this cast unboxes; if the cache ever holds another type,
            // or null, the getter throws.
            get => (FontStyle)GetPropertyValue(ref _rowsFontStyle, typeof(FontStyle), _rowsFontStyleName, _rowsDefaultFontStyle);
            set
            {
                SetPropertyValue(ref _rowsFontStyle, ref _rowsFontStyleName, value, "RowsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight RowsFontWeight
        {
            get => (FontWeight)GetPropertyValue(ref _rowsFontWeight, typeof(FontWeight), _rowsFontWeightName, _rowsDefaultFontWeight);
            set
            {
                SetPropertyValue(ref _rowsFontWeight, ref _rowsFontWeightName, value, "RowsFontWeight");
            }
        }

        /// <summary>
        /// Brush getters are marked NotNull and are backed by a hex default string.
        /// </summary>
        [NotNull]
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush RowsForeground
        {
            // The default #FF272727 is ARGB hex: full alpha with red, green and blue each at 0x27,
            // an opaque dark gray.
            get => (Brush)GetPropertyValue(ref _rowsForeground,
                                                 typeof(Brush),
                                                 _rowsForegroundName,
                                                 _rowsDefaultForeground);
            set
            {
                SetPropertyValue(ref _rowsForeground, ref _rowsForegroundName, value, "RowsForeground");
            }
        }

        /// <summary>
        /// Column properties mirror the row ones, but their defaults are named _defaultColumns...
        /// rather than _rowsDefault..., so match names carefully when copying a block.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily ColumnsFontFamily
        {
            get => (FontFamily)GetPropertyValue(ref _columnsFontFamily, typeof(FontFamily), _columnsFontFamilyName, _defaultColumnsFontFamily);
            set
            {
                SetPropertyValue(ref _columnsFontFamily, ref _columnsFontFamilyName, value, "ColumnsFontFamily");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double ColumnsFontSize
        {
            get => _columnsFontSize;
            set
            {
                _columnsFontSize = value;

                NotifyPropertyChanged("ColumnsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle ColumnsFontStyle
        {
            get => (FontStyle)GetPropertyValue(ref _columnsFontStyle, typeof(FontStyle), _columnsFontStyleName, _defaultColumnsFontStyle);
            set
            {
                SetPropertyValue(ref _columnsFontStyle, ref _columnsFontStyleName, value, "ColumnsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight ColumnsFontWeight
        {
            get => (FontWeight)GetPropertyValue(ref _columnsFontWeight, typeof(FontWeight), _columnsFontWeightName, _defaultColumnsFontWeight);
            set
            {
                SetPropertyValue(ref _columnsFontWeight, ref _columnsFontWeightName, value, "ColumnsFontWeight");
            }
        }

        [NotNull]
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush ColumnsForeground
        {
            get => (Brush)GetPropertyValue(ref _columnsForeground,
                                                 typeof(Brush),
                                                 _columnsForegroundName,
                                                 _defaultColumnsForeground);
            set
            {
                SetPropertyValue(ref _columnsForeground, ref _columnsForegroundName, value, "ColumnsForeground");
            }
        }

        /// <summary>
        /// Group properties repeat the column pattern with their own _defaultGroups fallbacks.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily GroupsFontFamily
        {
            get => (FontFamily)GetPropertyValue(ref _groupsFontFamily, typeof(FontFamily), _groupsFontFamilyName, _defaultGroupsFontFamily);
            set
            {
                SetPropertyValue(ref _groupsFontFamily, ref _groupsFontFamilyName, value, "GroupsFontFamily");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GroupsFontSize
        {
            get => _groupsFontSize;
            set
            {
                _groupsFontSize = value;

                NotifyPropertyChanged("GroupsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle GroupsFontStyle
        {
            get => (FontStyle)GetPropertyValue(ref _groupsFontStyle, typeof(FontStyle), _groupsFontStyleName, _defaultGroupsFontStyle);
            set
            {
                SetPropertyValue(ref _groupsFontStyle, ref _groupsFontStyleName, value, "GroupsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight GroupsFontWeight
        {
            get => (FontWeight)GetPropertyValue(ref _groupsFontWeight, typeof(FontWeight), _groupsFontWeightName, _defaultGroupsFontWeight);
            set
            {
                SetPropertyValue(ref _groupsFontWeight, ref _groupsFontWeightName, value, "GroupsFontWeight");
            }
        }

        [NotNull]
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush GroupsForeground
        {
            // Same #FF272727 default as rows and columns, but held in its own field so each can
            // change alone.
            get => (Brush)GetPropertyValue(ref _groupsForeground,
                                                 typeof(Brush),
                                                 _groupsForegroundName,
                                                 _defaultGroupsForeground);
            set
            {
                SetPropertyValue(ref _groupsForeground, ref _groupsForegroundName, value, "GroupsForeground");
            }
        }

        /// <summary>
        /// Fallback values: the sizes are live state starting at 11, while the strings below serve
        /// only as defaults passed to GetPropertyValue.
        /// </summary>
        private double _rowsFontSize = 11;
        [NotNull]
        private string _rowsDefaultFontFamily = "Segoe Ui";
        [NotNull]
        private string _rowsDefaultFontStyle = "Normal";
        [NotNull]
        private string _rowsDefaultFontWeight = "Normal";
        [NotNull]
        private string _rowsDefaultForeground = "#FF272727";

        private double _columnsFontSize = 11;

        [NotNull]
        private string _defaultColumnsFontFamily = "Segoe Ui";

        [NotNull]
        private string _defaultColumnsFontStyle = "Normal";

        [NotNull]
        private string _defaultColumnsFontWeight = "Normal";

        [NotNull]
        private string _defaultColumnsForeground = "#FF272727";

        private double _groupsFontSize = 11;

        [NotNull]
        private string _defaultGroupsFontFamily = "Segoe Ui";

        [NotNull]
        private string _defaultGroupsFontStyle = "Normal";

        [NotNull]
        private string _defaultGroupsFontWeight = "Normal";

        [NotNull]
        private string _defaultGroupsForeground = "#FF272727";

        /// <summary>
        /// Overrides the base background default with #00AAAAAA, whose zero alpha byte makes it
        /// fully transparent whatever the gray channels hold.
        /// </summary>
        [NotNull]
        protected override string GetDefaultBackground()
        {
            return "#00AAAAAA";
        }
    }
}
