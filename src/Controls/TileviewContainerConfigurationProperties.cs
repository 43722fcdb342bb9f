/*
 * Holds the serializable settings of the tile container: how many tiles per row and column, plus
 * the font and header styling. Each brush and font value has two fields, a [NonSerialized] object
 * and a serialized name string. The getters pass the cached object, the target type, the stored
 * name and a default string to GetPropertyValue. The setters pass both fields and the property
 * name to SetPropertyValue. Change notifications for ItemsPerRow and ItemsPerCol make
 * TileViewContainer recompute its tile sizes.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using BoardServerInterface;
using BoardUtilities;
#endregion

namespace BoardToolbox.Controls
{
    [Serializable]
    public class TileviewContainerConfigurationProperties : ControlConfigurationProperties
    {
	    #region Fields

	    private double _fontSize = 11;
	    /// <summary>
	    /// Stored as the string form of the black brush so that it can serve as a default name, the
	    /// same way the other string defaults do.
	    /// </summary>
	    private readonly string _defaultForeground = Brushes.Black.ToString(); 
        private string _defaultHeaderBrushName = "#FFA4C3EB";
        private const string _defaultFontFamily = "Tahoma";
	    private const string _defaultFontStyle = "Normal";
	    private const string _defaultFontWeight = "Normal";
        /// <summary>
        /// Both grid counts start at 3, which gives a 3x3 tile grid until they are changed.
        /// </summary>
        private int _ItemsPerRow = 3;
        private int _ItemsPerCol = 3;

	    /// <summary>
	    /// Fields marked NonSerialized are left out of serialization, so only the paired name
	    /// strings are stored and the objects are rebuilt by the getters.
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

	    #endregion

	    /// <summary>
        /// Items per line that will be shown
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
        public int ItemsPerRow
        {
            get { return _ItemsPerRow; }
            set
            {
                // Values of zero or below become 1; for example, 0 and -2 both store 1. This keeps
                // the tile size computation in TileViewContainer from dividing by zero.
                _ItemsPerRow = (value > 0 ? value : 1);
                NotifyPropertyChanged("ItemsPerRow");
            }
        }

        /// <summary>
        /// Items per column that will be shown
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
        public int ItemsPerCol
        {
            get { return _ItemsPerCol; }
            set
            {
                // Clamped the same way as ItemsPerRow; this count divides the container width when
                // tile sizes are computed.
                _ItemsPerCol = (value > 0 ? value : 1);
                NotifyPropertyChanged("ItemsPerCol");
            }
        }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public Brush HeaderBrush
	    {
		    get { return
				    GetPropertyValue(ref _headerBrush, typeof(Brush), _headerBrushName, _defaultHeaderBrushName) as Brush; }

		    set { SetPropertyValue(ref _headerBrush, ref _headerBrushName, value, "HeaderBrush"); }
	    }

	    #region Font

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public FontFamily FontFamily
	    {
		    get { return
				    GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily) as FontFamily; }

		    set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
	    }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public double FontSize
	    {
		    get { return _fontSize; }

		    set
		    {
			    // Unlike the other font settings, the size is a plain serialized field with no
			    // paired name and no range check.
			    _fontSize = value;
			    NotifyPropertyChanged("FontSize");
		    }
	    }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public FontStyle FontStyle
	    {
		    // FontStyle and FontWeight are value types, so the result is cast directly instead of
		    // using as.
		    get { return
				    (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }

		    set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
	    }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public FontWeight FontWeight
	    {
		    get { return
				    (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }

		    set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
	    }

	    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), IsFormattingSetting]
	    public Brush Foreground
	    {
		    get { return
				    GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground) as Brush; }

		    set { SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); }
	    }

	    #endregion
    }
}
