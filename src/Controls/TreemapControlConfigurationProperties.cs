/*
 * Holds the formatting settings of a treemap control: a fill colour brush, plus font family, size,
 * style, weight and foreground for cell labels, top group labels and group labels. Brush and font
 * settings pair a cached WPF object, excluded from serialization, with a serialized string name.
 * They are read through GetPropertyValue with a string default and written through
 * SetPropertyValue, which also receives the property name for the change notice. Font sizes are
 * plain doubles that notify on each assignment, and the base background default is overridden to
 * transparent.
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
    /// Serializable: every field without NonSerialized is written, the default strings included,
    /// while the const colour default is not an instance field and is never written.
    /// </summary>
    [Serializable]
    public class TreemapControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// Being const, the ColorBrush default #EE5980B3 is fixed at compile time; its EE alpha
        /// makes the fill slightly translucent.
        /// </summary>
        [NotNull] private const string _colorBrushDefault = "#EE5980B3";

        /// <summary>
        /// Cached ColorBrush object, kept out of serialization; _colorBrushName is its persisted
        /// form.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _colorBrush;

        [CanBeNull] private string _colorBrushName;
        /// <summary>
        /// Cell label pairs: each cached object is transient, and each name string is serialized.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _cellsFontFamily;

        /// <summary>
        /// Name string for the cell font family, passed to GetPropertyValue as is, null included.
        /// </summary>
        [CanBeNull] private string _cellsFontFamilyName;
        [field: NonSerialized, CanBeNull]
        private object _cellsFontStyle;

        [CanBeNull] private string _cellsFontStyleName;
        [field: NonSerialized, CanBeNull]
        private object _cellsFontWeight;

        [CanBeNull] private string _cellsFontWeightName;
        [field: NonSerialized, CanBeNull]
        private object _cellsForeground;

        [CanBeNull] private string _cellsForegroundName;
        /// <summary>
        /// Top group label pairs, same pattern.
        /// </summary>
        [field: NonSerialized, CanBeNull]
        private object _topGroupsFontFamily;

        [CanBeNull] private string _topGroupsFontFamilyName;
        [field: NonSerialized, CanBeNull]
        private object _topGroupsFontStyle;

        [CanBeNull] private string _topGroupsFontStyleName;
        [field: NonSerialized, CanBeNull]
        private object _topGroupsFontWeight;

        [CanBeNull] private string _topGroupsFontWeightName;
        [field: NonSerialized, CanBeNull]
        private object _topGroupsForeground;

        [CanBeNull] private string _topGroupsForegroundName;
        /// <summary>
        /// Group label pairs, kept apart from the top group ones.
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
        /// <summary>
        /// Sizes differ by level: cells 11, groups 14, top groups 18, so top group labels are the
        /// largest by default.
        /// </summary>
        private double _cellsFontSize = 11;
        [NotNull]
        private string _cellsDefaultFontFamily = "Segoe Ui";
        [NotNull]
        private string _cellsDefaultFontStyle = "Normal";
        [NotNull]
        private string _cellsDefaultFontWeight = "Normal";
        /// <summary>
        /// Brushes.White.ToString() yields the colour's ARGB hex, #FFFFFFFF, giving this default
        /// the same string form as the literal hex defaults.
        /// </summary>
        [NotNull]
        private string _cellsDefaultForeground = Brushes.White.ToString();
        private double _topGroupsFontSize = 18;
        [NotNull]
        private string _defaultTopGroupsFontFamily = "Segoe Ui";
        [NotNull]
        private string _defaultTopGroupsFontStyle = "Normal";
        [NotNull]
        private string _defaultTopGroupsFontWeight = "Normal";
        /// <summary>
        /// Likewise #FF000000, opaque black.
        /// </summary>
        [NotNull]
        private string _defaultTopGroupsForeground = Brushes.Black.ToString();
        private double _groupsFontSize = 14;
        [NotNull]
        private string _defaultGroupsFontFamily = "Segoe Ui";
        [NotNull]
        private string _defaultGroupsFontStyle = "Normal";
        [NotNull]
        private string _defaultGroupsFontWeight = "Normal";
        /// <summary>
        /// #ff686868 is an opaque mid gray, between the white cells and the black top groups.
        /// </summary>
        [NotNull]
        private string _defaultGroupsForeground = "#ff686868";

        /// <summary>
        /// ColorBrush is the only setting here with no font counterpart, and it falls back to the
        /// const above.
        /// </summary>
        [NotNull, IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush ColorBrush
        {
            get
            {
                // The ref lets GetPropertyValue store the converted brush in the cache; the name
                // and the default string are its other inputs.
                return (Brush)GetPropertyValue(ref _colorBrush,
                                                     typeof(Brush),
                                                     _colorBrushName,
                                                     _colorBrushDefault);
            }
            set
            {
                // Both fields go by ref so the cached brush and its name can change together, with
                // ColorBrush as the notice name.
                SetPropertyValue(ref _colorBrush, ref _colorBrushName, value, "ColorBrush");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily CellsFontFamily
        {
            get
            {
                // The cell font family falls back to the Segoe Ui string default.
                return (FontFamily)GetPropertyValue(ref _cellsFontFamily, typeof(FontFamily), _cellsFontFamilyName, _cellsDefaultFontFamily);
            }
            set
            {
                SetPropertyValue(ref _cellsFontFamily, ref _cellsFontFamilyName, value, "CellsFontFamily");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double CellsFontSize
        {
            // Cell size starts at 11; any double is accepted, zero and negatives included.
            get { return _cellsFontSize; }
            set
            {
                // Assigns and then notifies, even when the value is unchanged.
                _cellsFontSize = value;

                NotifyPropertyChanged("CellsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle CellsFontStyle
        {
            get
            {
                // Unboxing cast: a cached object of another type, or null, throws here rather than
                // falling back.
                return (FontStyle)GetPropertyValue(ref _cellsFontStyle, typeof(FontStyle), _cellsFontStyleName, _cellsDefaultFontStyle);
            }
            set
            {
                SetPropertyValue(ref _cellsFontStyle, ref _cellsFontStyleName, value, "CellsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight CellsFontWeight
        {
            get
            {
                return (FontWeight)GetPropertyValue(ref _cellsFontWeight, typeof(FontWeight), _cellsFontWeightName, _cellsDefaultFontWeight);
            }
            set
            {
                SetPropertyValue(ref _cellsFontWeight, ref _cellsFontWeightName, value, "CellsFontWeight");
            }
        }

        [NotNull, IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush CellsForeground
        {
            get
            {
                // The default is the white hex string taken from Brushes.White in the initializer
                // above.
                return (Brush)GetPropertyValue(ref _cellsForeground,
                                                     typeof(Brush),
                                                     _cellsForegroundName,
                                                     _cellsDefaultForeground);
            }
            set
            {
                SetPropertyValue(ref _cellsForeground, ref _cellsForegroundName, value, "CellsForeground");
            }
        }

        /// <summary>
        /// Top group properties use _defaultTopGroups... fallbacks, named unlike the cells'
        /// _cellsDefault..., so match names when copying a block.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily TopGroupsFontFamily
        {
            get
            {
                return (FontFamily)GetPropertyValue(ref _topGroupsFontFamily, typeof(FontFamily), _topGroupsFontFamilyName, _defaultTopGroupsFontFamily);
            }
            set
            {
                SetPropertyValue(ref _topGroupsFontFamily, ref _topGroupsFontFamilyName, value, "TopGroupsFontFamily");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double TopGroupsFontSize
        {
            get { return _topGroupsFontSize; }
            set
            {
                _topGroupsFontSize = value;

                NotifyPropertyChanged("TopGroupsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle TopGroupsFontStyle
        {
            get
            {
                // Same unboxing rule as CellsFontStyle: the cache must hold a FontStyle.
                return (FontStyle)GetPropertyValue(ref _topGroupsFontStyle, typeof(FontStyle), _topGroupsFontStyleName, _defaultTopGroupsFontStyle);
            }
            set
            {
                SetPropertyValue(ref _topGroupsFontStyle, ref _topGroupsFontStyleName, value, "TopGroupsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight TopGroupsFontWeight
        {
            get
            {
                // FontWeight is a struct too, so the same unboxing rule applies.
                return (FontWeight)GetPropertyValue(ref _topGroupsFontWeight, typeof(FontWeight), _topGroupsFontWeightName, _defaultTopGroupsFontWeight);
            }
            set
            {
                SetPropertyValue(ref _topGroupsFontWeight, ref _topGroupsFontWeightName, value, "TopGroupsFontWeight");
            }
        }

        [NotNull, IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush TopGroupsForeground
        {
            get
            {
                // Falls back to the black hex string from Brushes.Black.
                return (Brush)GetPropertyValue(ref _topGroupsForeground,
                                                     typeof(Brush),
                                                     _topGroupsForegroundName,
                                                     _defaultTopGroupsForeground);
            }
            set
            {
                SetPropertyValue(ref _topGroupsForeground, ref _topGroupsForegroundName, value, "TopGroupsForeground");
            }
        }

        /// <summary>
        /// Group properties repeat the top group pattern with their own _defaultGroups fallbacks.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontFamily GroupsFontFamily
        {
            get
            {
                return (FontFamily)GetPropertyValue(ref _groupsFontFamily, typeof(FontFamily), _groupsFontFamilyName, _defaultGroupsFontFamily);
            }
            set
            {
                SetPropertyValue(ref _groupsFontFamily, ref _groupsFontFamilyName, value, "GroupsFontFamily");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double GroupsFontSize
        {
            get { return _groupsFontSize; }
            set
            {
                // Same store-then-notify setter as the other sizes; the notice name GroupsFontSize
                // must stay equal to the property name.
                _groupsFontSize = value;

                NotifyPropertyChanged("GroupsFontSize");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontStyle GroupsFontStyle
        {
            get
            {
                return (FontStyle)GetPropertyValue(ref _groupsFontStyle, typeof(FontStyle), _groupsFontStyleName, _defaultGroupsFontStyle);
            }
            set
            {
                SetPropertyValue(ref _groupsFontStyle, ref _groupsFontStyleName, value, "GroupsFontStyle");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight GroupsFontWeight
        {
            get
            {
                return (FontWeight)GetPropertyValue(ref _groupsFontWeight, typeof(FontWeight), _groupsFontWeightName, _defaultGroupsFontWeight);
            }
            set
            {
                SetPropertyValue(ref _groupsFontWeight, ref _groupsFontWeightName, value, "GroupsFontWeight");
            }
        }

        [NotNull, IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush GroupsForeground
        {
            get
            {
                // Falls back to the gray #ff686868.
                return (Brush)GetPropertyValue(ref _groupsForeground,
                                                     typeof(Brush),
                                                     _groupsForegroundName,
                                                     _defaultGroupsForeground);
            }
            set
            {
                // As with every setter here, the string passed must be kept in step with the
                // property name if either is renamed.
                SetPropertyValue(ref _groupsForeground, ref _groupsForegroundName, value, "GroupsForeground");
            }
        }

        /// <summary>
        /// Overrides the base background default with the string of Brushes.Transparent, #00FFFFFF,
        /// whose zero alpha draws nothing.
        /// </summary>
        [NotNull]
        protected override string GetDefaultBackground()
        {
            return Brushes.Transparent.ToString();
        }
    }
}
