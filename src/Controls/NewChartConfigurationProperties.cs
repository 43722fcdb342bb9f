/*
 * Holds the persisted settings of a chart control: fonts and brushes for the title, axes, legend,
 * trackball header and markers, the layout rectangles of the title, chart and legend, interaction
 * modes, axis ranges and label formats, and per-series attributes. Each setter stores its value
 * and then raises NotifyPropertyChanged with the property's own name, so anything bound to the
 * property sees the change. Font families, styles, weights and brushes are kept as a pair: a
 * non-serialized object cache and a serialized name string, both handed to the base class helpers
 * GetPropertyValue and SetPropertyValue. Label format objects and the formatting list are not
 * serialized and are rebuilt lazily on first read, while ChartDragMode and
 * CrosshairLineLabelDefinition are computed afresh on every read. Series attributes live in a
 * dictionary keyed by ID and are persisted through an array view of its values.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardSilverlightSharedStructures;
using System.ComponentModel;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.Legend;
using Telerik.Charting;
using GridLineRenderMode = Telerik.Windows.Controls.ChartView.GridLineRenderMode;
using GridLineVisibility = Telerik.Windows.Controls.ChartView.GridLineVisibility;
using MarkerType = BoardUtilities.MarkerTypes;
using PolarGridLineVisibility = Telerik.Windows.Controls.ChartView.PolarGridLineVisibility;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Fields marked NonSerialized are skipped by runtime serialization and come back null after
	/// deserialization, which is why every getter that reads one of them either rebuilds it or
	/// passes it to a helper together with a serialized fallback string.
	/// </summary>
	[Serializable]
	public class NewChartConfigurationProperties : ControlConfigurationProperties
	{
		#region Constants

		private const double NewChartControlHeight = 400;
		private const double NewChartControlWidth = 600;

		private const double BaseHeight = 225;
		private const double BaseWidth = 340;

		/// <summary>
		/// Default font settings for each section, in the string form the font getters fall back on
		/// when no name has been stored yet; every section uses the same family and a Normal style.
		/// </summary>
		private const string TitleDefaultFontFamily = "Segoe Ui";
		private const string TitleDefaultFontStyle = "Normal";
		private const string TitleDefaultFontWeight = "Normal";

		private const string PrimaryXAxisDefaultFontFamily = "Segoe Ui";
		private const string PrimaryXAxisDefaultFontStyle = "Normal";
		private const string PrimaryXAxisDefaultFontWeight = "Normal";

		private const string PrimaryYAxisDefaultFontFamily = "Segoe Ui";
		private const string PrimaryYAxisDefaultFontStyle = "Normal";
		private const string PrimaryYAxisDefaultFontWeight = "Normal";

		private const string SecondaryYAxisDefaultFontFamily = "Segoe Ui";
		private const string SecondaryYAxisDefaultFontStyle = "Normal";
		private const string SecondaryYAxisDefaultFontWeight = "Normal";

		private const string LegendDefaultFontFamily = "Segoe Ui";
		private const string LegendDefaultFontStyle = "Normal";
		private const string LegendDefaultFontWeight = "Normal";

		private const string TrackBallHeaderDefaultFontFamily = "Segoe Ui";
		private const string TrackBallHeaderDefaultFontStyle = "Normal";
		/// <summary>
		/// The trackball header is the only section whose default weight is Bold rather than
		/// Normal.
		/// </summary>
		private const string TrackBallHeaderDefaultFontWeight = "Bold";

		private const string MarkersDefaultFontFamily = "Segoe Ui";
		private const string MarkersDefaultFontStyle = "Normal";
		private const string MarkersDefaultFontWeight = "Normal";

		#endregion
		#region Title

		/// <summary>
		/// Font sizes are plain doubles that serialize directly, so unlike families, styles and
		/// weights they need no cache-and-name pair.
		/// </summary>
		private double _titleFontSize = 22;

		/// <summary>
		/// The object field is a runtime cache of the resolved FontFamily and is not serialized;
		/// the string field next to it is the persisted form of the same setting.
		/// </summary>
		[NonSerialized]
		private object _titleFontFamily;
		private string _titleFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily TitleFontFamily
		{
			// The cache goes in by reference so GetPropertyValue can fill it, together with the
			// target type, the stored name and the default string; after deserialization the cache
			// is null and only the name or the default is left to work from.
			get { return (FontFamily)GetPropertyValue(ref _titleFontFamily, typeof(FontFamily), _titleFontFamilyName, TitleDefaultFontFamily); }
			// Both fields go in by reference, so one call updates the cache and the persisted name
			// together; writing only one of them directly would let the shown value and the saved
			// value disagree.
			set { SetPropertyValue(ref _titleFontFamily, ref _titleFontFamilyName, value); }
		}

		[NonSerialized]
		private object _titleFontStyle;
		private string _titleFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle TitleFontStyle
		{
			// FontStyle is a struct, so this cast unboxes: GetPropertyValue must hand back a boxed
			// FontStyle here, never null.
			get { return (FontStyle)GetPropertyValue(ref _titleFontStyle, typeof(FontStyle), _titleFontStyleName, TitleDefaultFontStyle); }
			set { SetPropertyValue(ref _titleFontStyle, ref _titleFontStyleName, value); }
		}

		[NonSerialized]
		private object _titleFontWeight;
		private string _titleFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight TitleFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _titleFontWeight, typeof(FontWeight), _titleFontWeightName, TitleDefaultFontWeight); }
			set { SetPropertyValue(ref _titleFontWeight, ref _titleFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double TitleFontSize
		{
			get { return _titleFontSize; }
			set
			{
				_titleFontSize = value;
				// The notified name is a literal string and has to match the property name exactly
				// for bindings to refresh; renaming a property means updating its string too, and
				// the same holds for every setter below.
				NotifyPropertyChanged("TitleFontSize");
			}
		}

		/// <summary>
		/// Brush defaults are strings produced by ToString on predefined brushes, which gives them
		/// the same string shape as a stored brush name.
		/// </summary>
		private readonly string _titleDefaultForeground = Brushes.Black.ToString();
		[NonSerialized]
		private object _titleForeground;
		private string _titleForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush TitleForeground
		{
			get { return (Brush)GetPropertyValue(ref _titleForeground, typeof(Brush), _titleForegroundName, _titleDefaultForeground); }
			set { SetPropertyValue(ref _titleForeground, ref _titleForegroundName, value); }
		}

		/// <summary>
		/// The title background defaults to transparent, so the area behind the title shows through
		/// until a brush is chosen.
		/// </summary>
		private readonly string _titleDefaultBackground = Brushes.Transparent.ToString();
		[NonSerialized]
		private object _titleBackground;
		private string _titleBackgroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush TitleBackground
		{
			get { return (Brush)GetPropertyValue(ref _titleBackground, typeof(Brush), _titleBackgroundName, _titleDefaultBackground); }
			set { SetPropertyValue(ref _titleBackground, ref _titleBackgroundName, value); }
		}

		/// <summary>
		/// The chart background sits in the title region but follows the same pattern, again
		/// defaulting to transparent.
		/// </summary>
		private readonly string _chartDefaultBackground = Brushes.Transparent.ToString();
		[NonSerialized]
		private object _chartBackground;
		private string _chartBackgroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush ChartBackground
		{
			get { return (Brush)GetPropertyValue(ref _chartBackground, typeof(Brush), _chartBackgroundName, _chartDefaultBackground); }
			set { SetPropertyValue(ref _chartBackground, ref _chartBackgroundName, value); }
		}
		#endregion
		#region Primary X-Axis

		/// <summary>
		/// Axis labels default to size 11, half of the title's default of 22.
		/// </summary>
		private double _primaryXAxisFontSize = 11;

		/// <summary>
		/// The axis foreground default is written directly as a colour string instead of coming
		/// from a predefined brush; the primary and secondary Y axes use the same string.
		/// </summary>
		private readonly string _primaryXAxisDefaultForeground = "#FF3F3F3F";
		private readonly string _primaryXAxisDefaultBackground = Brushes.Transparent.ToString();
		[NonSerialized]
		private object _primaryXAxisFontFamily;
		private string _primaryXAxisFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily PrimaryXAxisFontFamily
		{
			// Same cache-and-name pattern as the title font, with an X-axis default.
			get { return (FontFamily)GetPropertyValue(ref _primaryXAxisFontFamily, typeof(FontFamily), _primaryXAxisFontFamilyName, PrimaryXAxisDefaultFontFamily); }
			set { SetPropertyValue(ref _primaryXAxisFontFamily, ref _primaryXAxisFontFamilyName, value); }
		}

		[NonSerialized]
		private object _primaryXAxisFontStyle;
		private string _primaryXAxisFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle PrimaryXAxisFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _primaryXAxisFontStyle, typeof(FontStyle), _primaryXAxisFontStyleName, PrimaryXAxisDefaultFontStyle); }
			set { SetPropertyValue(ref _primaryXAxisFontStyle, ref _primaryXAxisFontStyleName, value); }
		}

		[NonSerialized]
		private object _primaryXAxisFontWeight;
		private string _primaryXAxisFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight PrimaryXAxisFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _primaryXAxisFontWeight, typeof(FontWeight), _primaryXAxisFontWeightName, PrimaryXAxisDefaultFontWeight); }
			set { SetPropertyValue(ref _primaryXAxisFontWeight, ref _primaryXAxisFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryXAxisFontSize
		{
			get { return _primaryXAxisFontSize; }
			set
			{
				_primaryXAxisFontSize = value;
				NotifyPropertyChanged("PrimaryXAxisFontSize");
			}
		}

		[NonSerialized]
		private object _primaryXAxisForeground;
		private string _primaryXAxisForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush PrimaryXAxisForeground
		{
			// The default here is the colour string declared above, so an axis with no stored
			// brush resolves to that fixed colour.
			get { return (Brush)GetPropertyValue(ref _primaryXAxisForeground, typeof(Brush), _primaryXAxisForegroundName, _primaryXAxisDefaultForeground); }
			set { SetPropertyValue(ref _primaryXAxisForeground, ref _primaryXAxisForegroundName, value); }
		}

		#endregion
		#region Primary Y-Axis

		/// <summary>
		/// Primary Y-axis text settings mirror the X-axis ones field for field, including the
		/// default size of 11.
		/// </summary>
		private double _primaryYAxisFontSize = 11;

		private readonly string _primaryYAxisDefaultForeground = "#FF3F3F3F";
		private readonly string _primaryYAxisDefaultBackground = Brushes.Transparent.ToString();
		[NonSerialized]
		private object _primaryYAxisFontFamily;
		private string _primaryYAxisFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily PrimaryYAxisFontFamily
		{
			get { return (FontFamily)GetPropertyValue(ref _primaryYAxisFontFamily, typeof(FontFamily), _primaryYAxisFontFamilyName, PrimaryYAxisDefaultFontFamily); }
			set { SetPropertyValue(ref _primaryYAxisFontFamily, ref _primaryYAxisFontFamilyName, value); }
		}

		[NonSerialized]
		private object _primaryYAxisFontStyle;
		private string _primaryYAxisFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle PrimaryYAxisFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _primaryYAxisFontStyle, typeof(FontStyle), _primaryYAxisFontStyleName, PrimaryYAxisDefaultFontStyle); }
			set { SetPropertyValue(ref _primaryYAxisFontStyle, ref _primaryYAxisFontStyleName, value); }
		}

		[NonSerialized]
		private object _primaryYAxisFontWeight;
		private string _primaryYAxisFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight PrimaryYAxisFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _primaryYAxisFontWeight, typeof(FontWeight), _primaryYAxisFontWeightName, PrimaryYAxisDefaultFontWeight); }
			set { SetPropertyValue(ref _primaryYAxisFontWeight, ref _primaryYAxisFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryYAxisFontSize
		{
			get { return _primaryYAxisFontSize; }
			set
			{
				_primaryYAxisFontSize = value;
				NotifyPropertyChanged("PrimaryYAxisFontSize");
			}
		}

		[NonSerialized]
		private object _primaryYAxisForeground;
		private string _primaryYAxisForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush PrimaryYAxisForeground
		{
			get { return (Brush)GetPropertyValue(ref _primaryYAxisForeground, typeof(Brush), _primaryYAxisForegroundName, _primaryYAxisDefaultForeground); }
			set { SetPropertyValue(ref _primaryYAxisForeground, ref _primaryYAxisForegroundName, value); }
		}

		#endregion
		#region Secondary Y-Axis

		/// <summary>
		/// The secondary Y axis repeats the primary Y-axis pattern with its own fields, so each
		/// axis can be styled independently.
		/// </summary>
		private double _secondaryYAxisFontSize = 11;

		private readonly string _secondaryYAxisDefaultForeground = "#FF3F3F3F";
		[NonSerialized]
		private object _secondaryYAxisFontFamily;
		private string _secondaryYAxisFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily SecondaryYAxisFontFamily
		{
			get { return (FontFamily)GetPropertyValue(ref _secondaryYAxisFontFamily, typeof(FontFamily), _secondaryYAxisFontFamilyName, SecondaryYAxisDefaultFontFamily); }
			set { SetPropertyValue(ref _secondaryYAxisFontFamily, ref _secondaryYAxisFontFamilyName, value); }
		}

		[NonSerialized]
		private object _secondaryYAxisFontStyle;
		private string _secondaryYAxisFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle SecondaryYAxisFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _secondaryYAxisFontStyle, typeof(FontStyle), _secondaryYAxisFontStyleName, SecondaryYAxisDefaultFontStyle); }
			set { SetPropertyValue(ref _secondaryYAxisFontStyle, ref _secondaryYAxisFontStyleName, value); }
		}

		[NonSerialized]
		private object _secondaryYAxisFontWeight;
		private string _secondaryYAxisFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight SecondaryYAxisFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _secondaryYAxisFontWeight, typeof(FontWeight), _secondaryYAxisFontWeightName, SecondaryYAxisDefaultFontWeight); }
			set { SetPropertyValue(ref _secondaryYAxisFontWeight, ref _secondaryYAxisFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SecondaryYAxisFontSize
		{
			get { return _secondaryYAxisFontSize; }
			set
			{
				_secondaryYAxisFontSize = value;
				NotifyPropertyChanged("SecondaryYAxisFontSize");
			}
		}

		[NonSerialized]
		private object _secondaryYAxisForeground;
		private string _secondaryYAxisForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush SecondaryYAxisForeground
		{
			get { return (Brush)GetPropertyValue(ref _secondaryYAxisForeground, typeof(Brush), _secondaryYAxisForegroundName, _secondaryYAxisDefaultForeground); }
			set { SetPropertyValue(ref _secondaryYAxisForeground, ref _secondaryYAxisForegroundName, value); }
		}

		#endregion
		#region Legend

		/// <summary>
		/// Legend defaults: transparent background, size 11 text and a black foreground.
		/// </summary>
		private readonly string _legendDefaultBackground = Brushes.Transparent.ToString();
		private double _legendFontSize = 11;
		private readonly string _legendDefaultForeground = Brushes.Black.ToString();
		[NonSerialized]
		private object _legendFontFamily;
		private string _legendFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily LegendFontFamily
		{
			get { return (FontFamily)GetPropertyValue(ref _legendFontFamily, typeof(FontFamily), _legendFontFamilyName, LegendDefaultFontFamily); }
			set { SetPropertyValue(ref _legendFontFamily, ref _legendFontFamilyName, value); }
		}

		[NonSerialized]
		private object _legendFontStyle;
		private string _legendFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle LegendFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _legendFontStyle, typeof(FontStyle), _legendFontStyleName, LegendDefaultFontStyle); }
			set { SetPropertyValue(ref _legendFontStyle, ref _legendFontStyleName, value); }
		}

		[NonSerialized]
		private object _legendFontWeight;
		private string _legendFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight LegendFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _legendFontWeight, typeof(FontWeight), _legendFontWeightName, LegendDefaultFontWeight); }
			set { SetPropertyValue(ref _legendFontWeight, ref _legendFontWeightName, value); }
		}

		/// <summary>
		/// Initial legend rectangle. It shares Y 88.89 and Height 284.44 with the chart rectangle,
		/// and its X of 494.12 starts to the right of the chart's right edge, 17.65 + 458.82 =
		/// 476.47, so by default the legend sits beside the plot.
		/// </summary>
		private BoardPointSize _legendPointSize = new BoardPointSize {
			X = 494.1176470588235,
			Y = 88.888888888888886,
			Height = 284.44444444444446,
			Width = 88.235294117647058
		};
		/// <summary>
		/// LegendFontSize is declared after the legend rectangle field, but it belongs with the
		/// other legend text settings.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double LegendFontSize
		{
			get { return _legendFontSize; }
			set
			{
				_legendFontSize = value;
				NotifyPropertyChanged("LegendFontSize");
			}
		}

		[NonSerialized]
		private object _legendForeground;
		private string _legendForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush LegendForeground
		{
			get { return (Brush)GetPropertyValue(ref _legendForeground, typeof(Brush), _legendForegroundName, _legendDefaultForeground); }
			set { SetPropertyValue(ref _legendForeground, ref _legendForegroundName, value); }
		}
		[NonSerialized]
		private object _legendBackground;
		private string _legendBackgroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush LegendBackground
		{
			get { return (Brush)GetPropertyValue(ref _legendBackground, typeof(Brush), _legendBackgroundName, _legendDefaultBackground); }
			set { SetPropertyValue(ref _legendBackground, ref _legendBackgroundName, value); }
		}
		/// <summary>
		/// By default, hovering a legend item fades the other items.
		/// </summary>
		private LegendHoverMode _legendHoverMode = LegendHoverMode.FadeOtherItems;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public LegendHoverMode LegendHoverMode
		{
			get { return _legendHoverMode; }
			set
			{
				_legendHoverMode = value;
				NotifyPropertyChanged("LegendHoverMode");
			}
		}
		/// <summary>
		/// The field is named _isLegendsVisible but backs IsLegendVisible; legends start visible.
		/// </summary>
		private bool _isLegendsVisible = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsLegendVisible
		{
			get { return _isLegendsVisible; }
			set
			{
				_isLegendsVisible = value;
				NotifyPropertyChanged("IsLegendVisible");
			}
		}

		#endregion
		#region TrackBallHeader

		/// <summary>
		/// The trackball header defaults to size 14, larger than the size 11 used for axes, legend
		/// and markers.
		/// </summary>
		private double _trackBallHeaderFontSize = 14;

		private readonly string _trackBallHeaderDefaultForeground = Brushes.Black.ToString();
		[NonSerialized]
		private object _trackBallHeaderFontFamily;
		private string _trackBallHeaderFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily TrackBallHeaderFontFamily
		{
			get { return (FontFamily)GetPropertyValue(ref _trackBallHeaderFontFamily, typeof(FontFamily), _trackBallHeaderFontFamilyName, TrackBallHeaderDefaultFontFamily); }
			set { SetPropertyValue(ref _trackBallHeaderFontFamily, ref _trackBallHeaderFontFamilyName, value); }
		}

		[NonSerialized]
		private object _trackBallHeaderFontStyle;
		private string _trackBallHeaderFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle TrackBallHeaderFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _trackBallHeaderFontStyle, typeof(FontStyle), _trackBallHeaderFontStyleName, TrackBallHeaderDefaultFontStyle); }
			set { SetPropertyValue(ref _trackBallHeaderFontStyle, ref _trackBallHeaderFontStyleName, value); }
		}

		[NonSerialized]
		private object _trackBallHeaderFontWeight;
		private string _trackBallHeaderFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight TrackBallHeaderFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _trackBallHeaderFontWeight, typeof(FontWeight), _trackBallHeaderFontWeightName, TrackBallHeaderDefaultFontWeight); }
			set { SetPropertyValue(ref _trackBallHeaderFontWeight, ref _trackBallHeaderFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double TrackBallHeaderFontSize
		{
			get { return _trackBallHeaderFontSize; }
			set
			{
				_trackBallHeaderFontSize = value;
				NotifyPropertyChanged("TrackBallHeaderFontSize");
			}
		}

		[NonSerialized]
		private object _trackBallHeaderForeground;
		private string _trackBallHeaderForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush TrackBallHeaderForeground
		{
			get { return (Brush)GetPropertyValue(ref _trackBallHeaderForeground, typeof(Brush), _trackBallHeaderForegroundName, _trackBallHeaderDefaultForeground); }
			set { SetPropertyValue(ref _trackBallHeaderForeground, ref _trackBallHeaderForegroundName, value); }
		}

		#endregion
		#region Markers

		private double _markersFontSize = 11;

		/// <summary>
		/// Marker text defaults to white, unlike the black used for title, legend and trackball
		/// header text.
		/// </summary>
		private readonly string _markersDefaultForeground = Brushes.White.ToString();
		[NonSerialized]
		private object _markersFontFamily;
		private string _markersFontFamilyName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontFamily MarkersFontFamily
		{
			get { return (FontFamily)GetPropertyValue(ref _markersFontFamily, typeof(FontFamily), _markersFontFamilyName, MarkersDefaultFontFamily); }
			set { SetPropertyValue(ref _markersFontFamily, ref _markersFontFamilyName, value); }
		}

		[NonSerialized]
		private object _markersFontStyle;
		private string _markersFontStyleName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontStyle MarkersFontStyle
		{
			get { return (FontStyle)GetPropertyValue(ref _markersFontStyle, typeof(FontStyle), _markersFontStyleName, MarkersDefaultFontStyle); }
			set { SetPropertyValue(ref _markersFontStyle, ref _markersFontStyleName, value); }
		}

		[NonSerialized]
		private object _markersFontWeight;
		private string _markersFontWeightName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FontWeight MarkersFontWeight
		{
			get { return (FontWeight)GetPropertyValue(ref _markersFontWeight, typeof(FontWeight), _markersFontWeightName, MarkersDefaultFontWeight); }
			set { SetPropertyValue(ref _markersFontWeight, ref _markersFontWeightName, value); }
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double MarkersFontSize
		{
			get { return _markersFontSize; }
			set
			{
				_markersFontSize = value;
				NotifyPropertyChanged("MarkersFontSize");
			}
		}

		[NonSerialized]
		private object _markersForeground;
		private string _markersForegroundName;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Brush MarkersForeground
		{
			get { return (Brush)GetPropertyValue(ref _markersForeground, typeof(Brush), _markersForegroundName, _markersDefaultForeground); }
			set { SetPropertyValue(ref _markersForeground, ref _markersForegroundName, value); }
		}
		#endregion		
		/// <summary>
		/// Initial title rectangle. It shares X 17.65 and Width 458.82 with the chart rectangle;
		/// its bottom is 17.78 + 53.33 = 71.11, which leaves a gap of 17.78 before the chart
		/// rectangle starts at Y 88.89.
		/// </summary>
		private BoardPointSize _titlePointSize = new BoardPointSize{
			X = 17.647058823529413,
			Y = 17.777777777777779,
			Height = 53.333333333333336,
			Width = 458.8235294117647
		};
		/// <summary>
		/// Initial chart rectangle, aligned horizontally with the title and vertically with the
		/// legend.
		/// </summary>
		private BoardPointSize _chartPointSize = new BoardPointSize {
			X = 17.647058823529413,
			Y = 88.888888888888886,
			Height = 284.44444444444446,
			Width = 458.8235294117647
		};		


		/// <summary>
		/// Backed by _isTitleVisible, which is declared further down with a default of true.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsTitleVisible
		{
			get { return _isTitleVisible; }
			set
			{
				_isTitleVisible = value;
				NotifyPropertyChanged("IsTitleVisible");
			}
		}

		/// <summary>
		/// The title is centred by default.
		/// </summary>
		private TextAlignment _titleTextAlignment = TextAlignment.Center;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TextAlignment TitleTextAlignment
		{
			get { return _titleTextAlignment; }
			set
			{
				_titleTextAlignment = value;
				NotifyPropertyChanged("TitleTextAlignment");
			}
		}

		#region PointPositioning		
		/// <summary>
		/// The rectangle setters raise a notification only when the whole BoardPointSize reference
		/// is replaced; changing members of the current instance raises nothing from this class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoardPointSize TitlePointSize
		{
			get { return _titlePointSize; }
			set
			{
				_titlePointSize = value;
				NotifyPropertyChanged("TitlePointSize");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoardPointSize ChartPointSize
		{
			get { return _chartPointSize; }
			set
			{
				_chartPointSize = value;
				NotifyPropertyChanged("ChartPointSize");
			}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BoardPointSize LegendPointSize
		{
			get { return _legendPointSize; }
			set
			{
				_legendPointSize = value;
				NotifyPropertyChanged("LegendPointSize");
			}
		}		
		#endregion

		/// <summary>
		/// Backed by _pieChartHoverMode, declared further down with no initializer, so it starts at
		/// the enum's zero value.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PieChartHoverMode PieChartHoverMode
		{
			get { return _pieChartHoverMode; }
			set
			{
				_pieChartHoverMode = value;
				NotifyPropertyChanged("PieChartHoverMode");
			}
		}

		/// <summary>
		/// Backed by _pieChartLabelsDisplayMode, declared further down with a default of Inside.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PieChartLabelsDisplayMode PieChartLabelsDisplayMode
		{
			get { return _pieChartLabelsDisplayMode; }
			set
			{
				_pieChartLabelsDisplayMode = value;
				NotifyPropertyChanged("PieChartLabelsDisplayMode");
			}
		}

		/// <summary>
		/// Panning is the default drag mode.
		/// </summary>
		private DragModeType _dragMode = DragModeType.Pan;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DragModeType DragMode
		{
			get { return _dragMode; }
			set
			{
				_dragMode = value;
				NotifyPropertyChanged("DragMode");
				// ChartDragMode is derived from DragMode and has no setter, so its notification
				// has to come from here or bound controls would keep the old chart drag mode.
				NotifyPropertyChanged("ChartDragMode");
			}
		}

		/// <summary>
		/// Maps the stored DragModeType to the chart library's drag mode on every read; it is
		/// hidden from designer serialization because DragMode is the persisted value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartDragMode ChartDragMode
		{
			get
			{
				switch (DragMode)
				{
					// ZoomAndPan falls through to Pan, so both give a panning chart.
					case DragModeType.ZoomAndPan:
					case DragModeType.Pan:
						return ChartDragMode.Pan;
					case DragModeType.Zoom:
						// Zoom gives None, so drag is not mapped to a chart pan in that mode.
						return ChartDragMode.None;
					default:
						// Any other value throws. A new DragModeType member needs a case here, or
						// the getter will throw when it is read after DragMode is set; only the
						// prefix of the message is passed through Localize.Me, and the enum name
						// is appended after it.
						throw new Exception(Localize.Me("Drag mode ") + DragMode + " not implemented");
				}
			}
		}

		/// <summary>
		/// Zoom and pan are both horizontal by default.
		/// </summary>
		private ChartPanZoomMode _zoomMode = ChartPanZoomMode.Horizontal;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartPanZoomMode ZoomMode
		{
			get { return _zoomMode; }
			set
			{
				_zoomMode = value;
				NotifyPropertyChanged("ZoomMode");
			}
		}

		private ChartPanZoomMode _panMode = ChartPanZoomMode.Horizontal;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartPanZoomMode PanMode
		{
			get { return _panMode; }
			set
			{
				_panMode = value;
				NotifyPropertyChanged("PanMode");
			}
		}

		/// <summary>
		/// No initializer, so crosshair visibility starts at the enum's zero value.
		/// </summary>
		private CrosshairVisibilityTypes _crosshairVisibility;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CrosshairVisibilityTypes CrosshairVisibility
		{
			get { return _crosshairVisibility; }
			set
			{
				_crosshairVisibility = value;
				NotifyPropertyChanged("CrosshairVisibility");
			}
		}

		/// <summary>
		/// Label definition for the chart's crosshair value,
		/// formatted with the primary Y-axis label format when one is set
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartAnnotationLabelDefinition CrosshairLineLabelDefinition
		{
			// A new definition is built on every read, so changes to the Y-axis label format show
			// up the next time it is read without any cached state to reset.
			get
			{
				var definition = new ChartAnnotationLabelDefinition {
					HorizontalAlignment = HorizontalAlignment.Stretch
				};

				// The format comes from the primary Y-axis label format through
				// NumericFormatToStringFormat. A null result leaves Format at the definition's own
				// default; any other result is assigned.
				var format = PrimaryYAxisLabelFormat.NumericFormatToStringFormat();
				if(format != null)
				{
					definition.Format = format;
				}
				return definition;
			}
		}

		/// <summary>
		/// The trackball starts disabled.
		/// </summary>
		bool _isTrackBallBehaviourEnabled;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsTrackBallBehaviourEnabled
		{
			get { return _isTrackBallBehaviourEnabled; }
			set
			{
				_isTrackBallBehaviourEnabled = value;
				NotifyPropertyChanged("IsTrackBallBehaviourEnabled");
			}
		}

		/// <summary>
		/// No initializer, so the waterfall mode starts at the enum's zero value.
		/// </summary>
		private WaterfallModeType _waterfallMode;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WaterfallModeType WaterfallMode
		{
			get { return _waterfallMode; }
			set
			{
				_waterfallMode = value;
				NotifyPropertyChanged("WaterfallMode");
			}
		}

		/// <summary>
		/// MarkerType is the alias declared at the top for BoardUtilities.MarkerTypes; this field
		/// has no initializer and starts at that enum's zero value.
		/// </summary>
		private MarkerType _markerType;

		#region pie chart settings

		/// <summary>
		/// Pie labels show percentage values by default.
		/// </summary>
		private PieLabelModeType _pieLabelMode = PieLabelModeType.PercentValue;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MarkerType MarkerType
		{
			get { return _markerType; }
			set
			{
				_markerType = value;
				NotifyPropertyChanged("MarkerType");
			}
		}

		private Telerik.Windows.Controls.ChartView.PieChartLabelsDisplayMode _pieChartLabelsDisplayMode = Telerik.Windows.Controls.ChartView.PieChartLabelsDisplayMode.Inside;

		#endregion

		#region radar chart settings

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PieLabelModeType PieLabelMode
		{
			get { return _pieLabelMode; }
			set
			{
				_pieLabelMode = value;
				NotifyPropertyChanged("PieLabelMode");
			}
		}

		/// <summary>
		/// Off by default.
		/// </summary>
		private bool _showAllMarkersValue;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool ShowAllMarkersValue
		{
			get { return _showAllMarkersValue; }
			set
			{
				_showAllMarkersValue = value;
				NotifyPropertyChanged("ShowAllMarkersValue");
			}
		}

		/// <summary>
		/// Stored as given, with no wrapping into a 0 to 360 range, unlike StartAngle.
		/// </summary>
		private double _markersRotationAngle;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double MarkersRotationAngle
		{
			get { return _markersRotationAngle; }
			set
			{
				_markersRotationAngle = value;
				NotifyPropertyChanged("MarkersRotationAngle");
			}
		}
		#endregion

		#region Formatting settings

		/// <summary>
		/// Not serialized, so after deserialization it is null and the getter rebuilds the default
		/// list.
		/// </summary>
		[NonSerialized]
		private List<FormattingObject> _formattingObject;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual List<FormattingObject> FormattingObjects
		{
			get
			{
				// The same list instance is returned on each read, so a caller that adds to or
				// removes from it changes this object's state without raising a notification.
				if(_formattingObject != null)
				{
					return _formattingObject;
				}

				// The default list has two entries; the first argument of each is the name of one
				// of the two label-format properties in this class, and the second is its caption.
				_formattingObject = new List<FormattingObject>
				{
					new FormattingObject("PrimaryYAxisLabelFormat", "Primary Y Axis"),
					new FormattingObject("SecondaryYAxisLabelFormat", "Secondary Y Axis")
				};

				return _formattingObject;
			}
			set
			{
				// Assigning null is allowed; the next read then rebuilds the two-entry default
				// list.
				_formattingObject = value;
				NotifyPropertyChanged("FormattingObjects");
			}
		}
		#endregion

		private bool _isHorizontal;
		/// <summary>
		/// Per-series attributes keyed by series ID; the SeriesAttributes property below is its
		/// persisted form.
		/// </summary>
		private Dictionary<string, SeriesAttributes> _attributesDictionary = new Dictionary<string, SeriesAttributes>();
		private Telerik.Windows.Controls.ChartView.PieChartHoverMode _pieChartHoverMode;

		/// <summary>
		/// All defaults come from the field initializers; the constructor adds nothing.
		/// </summary>
		public NewChartConfigurationProperties()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dictionary<string, SeriesAttributes> AttributesDictionary
		{
			// A null field, for example after the setter was given null, is replaced with a new
			// empty dictionary on read, so callers always get a dictionary.
			get { return _attributesDictionary ?? (_attributesDictionary = new Dictionary<string, SeriesAttributes>()); }
			set
			{
				_attributesDictionary = value;
				NotifyPropertyChanged("AttributesDictionary");
			}
		}

		/// <summary>
		/// Serialization layer of all the series attribute objects that affect the series style and behavior in the chart
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SeriesAttributes[] SeriesAttributes
		{
			// Returns a new array of the dictionary's values in its enumeration order; editing the
			// array does not change the dictionary.
			get { return AttributesDictionary.Values.ToArray(); }
			set
			{
				// A null array leaves the current dictionary as it is, but the notification below
				// is still raised.
				if(value != null)
				{
					// Entries with a null ID are dropped before keying: IDs "A", null and "B" give
					// a dictionary with two keys. A repeated ID makes ToDictionary throw before
					// the assignment, so the old dictionary stays in place. The assignment goes
					// through the AttributesDictionary setter, so that property is notified as
					// well.
					AttributesDictionary = value.Where(a => a.ID != null).ToDictionary(att => att.ID);
				}
			    NotifyPropertyChanged("SeriesAttributes");
            }
		}
		private bool _isTitleVisible = true;


		/// <summary>
		/// The selected chart type, default series type, combine mode and default Cartesian series
		/// type have no initializer and start at their enums' zero values.
		/// </summary>
		private BoardUtilities.ChartTypes _selectedChartType;
		private BoardSilverlightSharedStructures.SeriesTypes _defaultSeriesType;
		private BoardSilverlightSharedStructures.SeriesTypes _defaultRadarChartSeriesType = BoardSilverlightSharedStructures.SeriesTypes.ScatterPoint;
		private BoardSilverlightSharedStructures.SeriesTypes _defaultPieChartSeriesType = BoardSilverlightSharedStructures.SeriesTypes.Pie;
		/// <summary>
		/// The Office2010 palette is the default.
		/// </summary>
		private ChartPaletteTypes _currentPalette = ChartPaletteTypes.Office2010;
		private ChartSeriesCombineMode _defaultCombineMode;
		private SeriesTypes _defaultCartesianChartSeriesType;

		#region Chart Settings
		/// <summary>
		/// CurrentPalette is the settable view of the palette field above.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartPaletteTypes CurrentPalette
		{
			get { return _currentPalette; }
			set
			{
				_currentPalette = value;
				NotifyPropertyChanged("CurrentPalette");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartTypes SelectedChartType
		{
			get { return _selectedChartType; }
			set
			{
				_selectedChartType = value;
				NotifyPropertyChanged("SelectedChartType");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SeriesTypes DefaultSeriesType
		{
			get { return _defaultSeriesType; }
			set
			{
				_defaultSeriesType = value;
				NotifyPropertyChanged("DefaultSeriesType");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartSeriesCombineMode DefaultCombineMode
		{
			get { return _defaultCombineMode; }
			set
			{
				_defaultCombineMode = value;
				NotifyPropertyChanged("DefaultCombineMode");
			}
		}

		/// <summary>
		/// No initializer, so the hover mode starts at the enum's zero value.
		/// </summary>
		private ChartHoverMode _chartHoverMode;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ChartHoverMode ChartHoverMode
		{
			get { return _chartHoverMode; }
			set
			{
				_chartHoverMode = value;
				NotifyPropertyChanged("ChartHoverMode");
			}
		}

		/// <summary>
		/// Off by default; the flag is stored and notified here with no other effect in this class.
		/// </summary>
		private bool _switchRowColumn;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool SwitchRowColumn
		{
			get { return _switchRowColumn; }
			set
			{
				_switchRowColumn = value;
				NotifyPropertyChanged("SwitchRowColumn");
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsHorizontal
		{
			get { return _isHorizontal; }
			set
			{
				_isHorizontal = value;
				NotifyPropertyChanged("IsHorizontal");
			}
		}

		/// <summary>
		/// The name is spelled CategoricaAxisLastLabelVisibility as it stands; the property is
		/// hidden from designer serialization and backed by a field declared further down.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisLastLabelVisibility CategoricaAxisLastLabelVisibility
		{
			get { return _categoricaAxisLastLabelVisibility; }
			set { _categoricaAxisLastLabelVisibility = value;
				NotifyPropertyChanged("CategoricaAxisLastLabelVisibility");
			}
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisLastLabelVisibility PolarAxisLastLabelVisibility
		{
			get { return _polarAxisLastLabelVisibility; }
			set { _polarAxisLastLabelVisibility = value;
				NotifyPropertyChanged("PolarAxisLastLabelVisibility");
			}
		}

		/// <summary>
		/// StartAngle starts at 0 degrees.
		/// </summary>
		private double _startAngle;
		private AxisLastLabelVisibility _categoricaAxisLastLabelVisibility;
		private AxisLastLabelVisibility _polarAxisLastLabelVisibility;

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double StartAngle
		{
			get { return _startAngle; }
			set
			{
				// Negative input becomes 0, and anything else is reduced modulo 360: 370 gives 10,
				// 360 gives 0, 45 stays 45, and -30 gives 0 rather than 330.
				_startAngle = value < 0 ? 0 : value % 360;
				NotifyPropertyChanged("StartAngle");
			}
		}

		/// <summary>
		/// Backed by _polarLineVisibility, declared just below with a default of Both.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PolarGridLineVisibility PolarLineVisibility
		{
			get { return _polarLineVisibility; }
			set
			{
				_polarLineVisibility = value;
				NotifyPropertyChanged("PolarLineVisibility");
			}
		}

		private PolarGridLineVisibility _polarLineVisibility = PolarGridLineVisibility.Both;
		/// <summary>
		/// Polar charts sweep clockwise by default.
		/// </summary>
		private SweepDirection _sweepDirection = SweepDirection.Clockwise;

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public SweepDirection SweepDirection
		{
			get { return _sweepDirection; }
			set
			{
				_sweepDirection = value;
				NotifyPropertyChanged("SweepDirection");
			}
		}

		/// <summary>
		/// The primary X axis starts visible and not inverted.
		/// </summary>
		private bool _isPrimaryXAxisVisible = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryXAxisVisible
		{
			get { return _isPrimaryXAxisVisible; }
			set
			{
				_isPrimaryXAxisVisible = value;
				NotifyPropertyChanged("IsPrimaryXAxisVisible");
			}
		}

		private bool _isPrimaryXAxisInverse;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryXAxisInverse
		{
			get { return _isPrimaryXAxisInverse; }
			set
			{
				_isPrimaryXAxisInverse = value;
				NotifyPropertyChanged("IsPrimaryXAxisInverse");
			}
		}

		/// <summary>
		/// Labels start rotated by -45 degrees, together with the Rotate fit mode declared below.
		/// </summary>
		private double _primaryXAxisLabelRotationAngle = -45;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryXAxisLabelRotationAngle
		{
			get { return _primaryXAxisLabelRotationAngle; }
			set
			{
				_primaryXAxisLabelRotationAngle = value;
				NotifyPropertyChanged("PrimaryXAxisLabelRotationAngle");
			}
		}

		/// <summary>
		/// Rotate is the default fit mode for X-axis labels; the Y axes have no initializer and
		/// start at the enum's zero value.
		/// </summary>
		private AxisLabelFitMode _primaryXAxisLabelFitMode = AxisLabelFitMode.Rotate;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisLabelFitMode PrimaryXAxisLabelFitMode
		{
			get { return _primaryXAxisLabelFitMode; }
			set
			{
				_primaryXAxisLabelFitMode = value;
				NotifyPropertyChanged("PrimaryXAxisLabelFitMode");
			}
		}

		private int _primaryXAxisLabelInterval = 1;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public int PrimaryXAxisLabelInterval
		{
			get { return _primaryXAxisLabelInterval; }
			set
			{
				// Zero is replaced with 1; other values, negative ones included, are stored as
				// given. So 0 gives 1 and 3 stays 3.
				_primaryXAxisLabelInterval = value == 0 ? 1 : value;
				NotifyPropertyChanged("PrimaryXAxisLabelInterval");
			}
		}


		/// <summary>
		/// The format object is a non-serialized runtime wrapper; the string below is what is
		/// persisted.
		/// </summary>
		[NonSerialized]
		private AxisLabelFormat _primaryYAxisLabelFormatObject;
		private string _primaryYAxisLabelFormatString;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisLabelFormat PrimaryYAxisLabelFormatObject
		{
			get
			{
				// The wrapper is built on first read from the stored string, which is null if the
				// format was never set. The callback it receives raises the notification for the
				// object property.
				if (_primaryYAxisLabelFormatObject == null)
					_primaryYAxisLabelFormatObject = new AxisLabelFormat(_primaryYAxisLabelFormatString, () => NotifyPropertyChanged("PrimaryYAxisLabelFormatObject"));
				return _primaryYAxisLabelFormatObject;
			}
		}

		/// <summary>
		/// Serialization layer for Y-axis -label format
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string PrimaryYAxisLabelFormat
		{
			// The string is read back through the wrapper's LabelFormat rather than from the raw
			// field, so this read also creates the wrapper if needed.
			get { return PrimaryYAxisLabelFormatObject.LabelFormat; }
			set
			{
				// The string is stored first so the new wrapper is built from it; the previous
				// wrapper is discarded and both property names are then notified.
				_primaryYAxisLabelFormatString = value;
				_primaryYAxisLabelFormatObject = new AxisLabelFormat(_primaryYAxisLabelFormatString, () => NotifyPropertyChanged("PrimaryYAxisLabelFormatObject"));
				NotifyPropertyChanged("PrimaryYAxisLabelFormat");
				NotifyPropertyChanged("PrimaryYAxisLabelFormatObject");
			}
		}

		private bool _isPrimaryYAxisVisible = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryYAxisVisible
		{
			get { return _isPrimaryYAxisVisible; }
			set
			{
				_isPrimaryYAxisVisible = value;
				NotifyPropertyChanged("IsPrimaryYAxisVisible");
			}
		}

		private bool _isPrimaryYAxisInverse;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryYAxisInverse
		{
			get { return _isPrimaryYAxisInverse; }
			set
			{
				_isPrimaryYAxisInverse = value;
				NotifyPropertyChanged("IsPrimaryYAxisInverse");
			}
		}

		private AxisLabelFitMode _primaryYAxisLabelFitMode;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisLabelFitMode PrimaryYAxisLabelFitMode
		{
			get { return _primaryYAxisLabelFitMode; }
			set
			{
				_primaryYAxisLabelFitMode = value;
				NotifyPropertyChanged("PrimaryYAxisLabelFitMode");
			}
		}

		private double _primaryYAxisLabelRotationAngle = -45;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryYAxisLabelRotationAngle
		{
			get { return _primaryYAxisLabelRotationAngle; }
			set
			{
				_primaryYAxisLabelRotationAngle = value;
				NotifyPropertyChanged("PrimaryYAxisLabelRotationAngle");
			}
		}

		/// <summary>
		/// Backed by _isPrimaryYAxisLogarithmic, declared further down.
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryYAxisLogarithmic
		{
			get { return _isPrimaryYAxisLogarithmic; }
			set
			{
				if(_isPrimaryYAxisLogarithmic != value)
				{
				    _isPrimaryYAxisLogarithmic = value;
				}
				// The notification is raised even when the value did not change, since it sits
				// outside the comparison.
				NotifyPropertyChanged("IsPrimaryYAxisLogarithmic");
			}
		}

		/// <summary>
		/// Autorange is on by default; the same notify-even-if-unchanged rule applies.
		/// </summary>
		private bool _isPrimaryYAxisAutorangeEnabled = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsPrimaryYAxisAutorangeEnabled 
		{
			get { return _isPrimaryYAxisAutorangeEnabled; }
			set
			{
				if (_isPrimaryYAxisAutorangeEnabled != value)
				{
				    _isPrimaryYAxisAutorangeEnabled = value;
				}
				NotifyPropertyChanged("IsPrimaryYAxisAutorangeEnabled");
			}
		}

		private bool _isPrimaryYAxisLogarithmic;
		/// <summary>
		/// Minimum, maximum and major step are stored exactly as given, with no ordering check
		/// between minimum and maximum in this class; all start at 0.
		/// </summary>
		private double _primaryYAxisMinimum;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryYAxisMinimum
		{
			get { return _primaryYAxisMinimum; }
			set
			{
				_primaryYAxisMinimum = value;
				NotifyPropertyChanged("PrimaryYAxisMinimum");
			}
		}

		private double _primaryYAxisMaximum;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryYAxisMaximum
		{
			get { return _primaryYAxisMaximum; }
			set
			{
				_primaryYAxisMaximum = value;
				NotifyPropertyChanged("PrimaryYAxisMaximum");
			}
		}

		private double _primaryYAxisMajorStep;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double PrimaryYAxisMajorStep
		{
			get { return _primaryYAxisMajorStep; }
			set
			{
				_primaryYAxisMajorStep = value;
				NotifyPropertyChanged("PrimaryYAxisMajorStep");
			}
		}

		/// <summary>
		/// The secondary Y axis uses the same wrapper-and-string pair as the primary one, with its
		/// own callback and notification names.
		/// </summary>
		[NonSerialized]
		private AxisLabelFormat _secondaryYAxisLabelFormatObject;
		private string _secondaryYAxisLabelFormatString;
		/// <summary>
		/// Serialization layer for Y-axis -label format
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string SecondaryYAxisLabelFormat
		{
			// Reading the format string goes through the wrapper, creating it from the stored
			// string if the cache is null.
			get { return SecondaryYAxisLabelFormatObject.LabelFormat; }
			set
			{
				// Same order as the primary setter: store the string, rebuild the wrapper, then
				// notify both names.
				_secondaryYAxisLabelFormatString = value;
				_secondaryYAxisLabelFormatObject = new AxisLabelFormat(_secondaryYAxisLabelFormatString, () => NotifyPropertyChanged("SecondaryYAxisLabelFormatObject"));
				NotifyPropertyChanged("SecondaryYAxisLabelFormat");
				NotifyPropertyChanged("SecondaryYAxisLabelFormatObject");
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisLabelFormat SecondaryYAxisLabelFormatObject
		{
			get
			{
				if (_secondaryYAxisLabelFormatObject == null)
					_secondaryYAxisLabelFormatObject = new AxisLabelFormat(_secondaryYAxisLabelFormatString,
						() => NotifyPropertyChanged("SecondaryYAxisLabelFormatObject"));
				return _secondaryYAxisLabelFormatObject;
			}
		}

		/// <summary>
		/// The secondary Y axis starts visible and not inverted.
		/// </summary>
		private bool _isSecondaryYAxisVisible = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsSecondaryYAxisVisible
		{
			get { return _isSecondaryYAxisVisible; }
			set
			{
				_isSecondaryYAxisVisible = 	value;
				NotifyPropertyChanged("IsSecondaryYAxisVisible");
			}
		}

		private bool _isSecondaryYAxisInverse;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsSecondaryYAxisInverse
		{
			get { return _isSecondaryYAxisInverse; }
			set
			{
				_isSecondaryYAxisInverse = value;
				NotifyPropertyChanged("IsSecondaryYAxisInverse");
			}
		}

		private AxisLabelFitMode _secondaryYAxisLabelFitMode;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public AxisLabelFitMode SecondaryYAxisLabelFitMode
		{
			get { return _secondaryYAxisLabelFitMode; }
			set
			{
				_secondaryYAxisLabelFitMode = value;
				NotifyPropertyChanged("SecondaryYAxisLabelFitMode");
			}
		}

		/// <summary>
		/// The secondary Y-axis labels also start rotated by -45 degrees.
		/// </summary>
		private double _secondaryYAxisLabelRotationAngle = -45;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SecondaryYAxisLabelRotationAngle
		{
			get { return _secondaryYAxisLabelRotationAngle; }
			set
			{
				_secondaryYAxisLabelRotationAngle = value;

				NotifyPropertyChanged("SecondaryYAxisLabelRotationAngle");
			}
		}

		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsSecondaryYAxisLogarithmic
		{
			get { return _isSecondaryYAxisLogarithmic; }
			set
			{
				if (_isSecondaryYAxisLogarithmic != value)
				{
					_isSecondaryYAxisLogarithmic = value;
				}
				// Raised whether or not the value changed, as on the primary axis.
				NotifyPropertyChanged("IsSecondaryYAxisLogarithmic");
			}
		}

		private bool _isSecondaryYAxisAutorangeEnabled = true;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public bool IsSecondaryYAxisAutorangeEnabled
		{
			get { return _isSecondaryYAxisAutorangeEnabled; }
			set
			{
				if (_isSecondaryYAxisAutorangeEnabled != value)
				{
					_isSecondaryYAxisAutorangeEnabled = value;
				}
				NotifyPropertyChanged("IsSecondaryYAxisAutorangeEnabled");
			}
		}

		private bool _isSecondaryYAxisLogarithmic;
		/// <summary>
		/// Range values for the secondary axis start at 0 and are stored without checks.
		/// </summary>
		private double _secondaryYAxisMinimum;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SecondaryYAxisMinimum
		{
			get { return _secondaryYAxisMinimum; }
			set
			{
				_secondaryYAxisMinimum = value;
				NotifyPropertyChanged("SecondaryYAxisMinimum");
			}
		}

		private double _secondaryYAxisMaximum;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SecondaryYAxisMaximum
		{
			get { return _secondaryYAxisMaximum; }
			set
			{
				_secondaryYAxisMaximum = value;
				NotifyPropertyChanged("SecondaryYAxisMaximum");
			}
		}

		private double _secondaryYAxisMajorStep;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public double SecondaryYAxisMajorStep
		{
			get { return _secondaryYAxisMajorStep; }
			set
			{
				_secondaryYAxisMajorStep = value;
				NotifyPropertyChanged("SecondaryYAxisMajorStep");
			}
		}

		/// <summary>
		/// GridLineVisibility is the alias for the chart library's type; strip lines start on Y
		/// only.
		/// </summary>
		private GridLineVisibility _stripLinesVisibility = GridLineVisibility.Y;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLineVisibility StripLinesVisibility
		{
			get { return _stripLinesVisibility; }
			set
			{
				_stripLinesVisibility = value;
				NotifyPropertyChanged("StripLinesVisibility");
			}
		}


		/// <summary>
		/// Written with the full type name, but this is the same type as the alias; major lines
		/// also start on Y only.
		/// </summary>
		private Telerik.Windows.Controls.ChartView.GridLineVisibility _majorLinesVisibility = Telerik.Windows.Controls.ChartView.GridLineVisibility.Y;
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLineVisibility MajorLinesVisibility
		{
			get { return _majorLinesVisibility; }
			set
			{
				_majorLinesVisibility = value;
				NotifyPropertyChanged("MajorLinesVisibility");
			}
		}

		/// <summary>
		/// Both major line render modes start at All.
		/// </summary>
		private GridLineRenderMode _majorXLinesRenderMode = GridLineRenderMode.All;
		/// <summary>
		/// Serialization layer for Major X-lines render mode
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLineRenderMode MajorXLinesRenderMode
		{
			get { return _majorXLinesRenderMode; }
			set
			{
				_majorXLinesRenderMode = value;
				NotifyPropertyChanged("MajorXLinesRenderMode");
			}
		}

		/// <summary>
		/// The dash style is kept as a plain string with default "Solid" and is not validated here;
		/// any string is stored and notified.
		/// </summary>
		private string _majorXLinesDashStyle = "Solid";
		/// <summary>
		/// Serialization layer for Major X-lineas dash style
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string MajorXLinesDashStyle
		{
			get { return _majorXLinesDashStyle; }
			set
			{
				_majorXLinesDashStyle = value;
				NotifyPropertyChanged("MajorXLinesDashStyle");
			}
		}

		private GridLineRenderMode _majorYLinesRenderMode = GridLineRenderMode.All;
		/// <summary>
		/// Serialization layer for Major Y-lines render mode
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLineRenderMode MajorYLinesRenderMode
		{
			get { return _majorYLinesRenderMode; }
			set
			{
				_majorYLinesRenderMode = value;
				NotifyPropertyChanged("MajorYLinesRenderMode");
			}
		}

		/// <summary>
		/// The Y-line dash style follows the same rule as the X-line one.
		/// </summary>
		private string _majorYLinesDashStyle = "Solid";
		/// <summary>
		/// Serialization layer for Major Y-lineas dash style
		/// </summary>
		[IsFormattingSetting, DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public string MajorYLinesDashStyle
		{
			get { return _majorYLinesDashStyle; }
			set
			{
				_majorYLinesDashStyle = value;
				NotifyPropertyChanged("MajorYLinesDashStyle");
			}
		}

		#endregion
	}
}
