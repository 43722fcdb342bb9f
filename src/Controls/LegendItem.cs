/*
 * View model for one heatmap legend entry. It exposes a gradient colorizer, a detached copy of its
 * stops for display, and a slider visibility derived from the colorizer key. UpdateColorizer
 * copies the stops from another colorizer, clears the cached copy so GradientStops rebuilds,
 * raises notification, and then calls the callback given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using BoardClientLibrary.ToolboxControls.Heatmap;
using GalaSoft.MvvmLight;
using Telerik.Windows.Controls.HeatMap;

namespace BoardToolbox.Controls
{
 public class LegendItem : ViewModelBase
 {
  private readonly Action<ColorizerKeyType> _colorizerUpdate;
  /// <summary>
  /// The slider is collapsed for these keys; every other key shows it.
  /// </summary>
  private static readonly List<ColorizerKeyType> SliderNotEnabled = new List<ColorizerKeyType>()
  {
   ColorizerKeyType.DiscreteInterval,
   ColorizerKeyType.Categories
  };

  private HeatMapValueGradientColorizer _colorizer;
  private ColorizerKeyType _colorizerKey;

  private GradientStopCollection _gradientStopsCollection;

  public LegendItem( Guid id, string title, ColorizerKeyType colorizerKey, HeatMapValueGradientColorizer colorizer, Action<ColorizerKeyType> colorizerUpdate )
  {
   Id = id;
   Title = title;
   Colorizer = colorizer;
   ColorizerKey = colorizerKey;
   _colorizerUpdate = colorizerUpdate;
  }

  /// <summary>
  /// Copies each stop into a new GradientStop, so the legend never shares stop objects with the
  /// colorizer. The result stays cached until UpdateColorizer clears it.
  /// </summary>
  public GradientStopCollection GradientStops
  {
   get
   {
    if( _gradientStopsCollection != null )
    {
     return _gradientStopsCollection;
    }

    var temp = new GradientStop[Colorizer.GradientStops.Count];
    Colorizer.GradientStops.CopyTo( temp, 0 );

    _gradientStopsCollection = new GradientStopCollection();

    foreach( var gradientStop in temp )
    {
     _gradientStopsCollection.Add( new GradientStop()
                                   {
                                    Color = gradientStop.Color,
                                    Offset = gradientStop.Offset
                                   } );
    }

    return _gradientStopsCollection;
   }
  }

  public Guid Id { get; set; }

  public string Title { get; set; }

  public HeatMapValueGradientColorizer Colorizer
  {
   get
   {
    return _colorizer;
   }

   set
   {
    _colorizer = value;
    RaisePropertyChanged( () => Colorizer );
   }
  }

  public ColorizerKeyType ColorizerKey
  {
   get { return _colorizerKey; }

   set
   {
    _colorizerKey = value;
    // Notifies SliderVisibility rather than ColorizerKey, since the visibility is derived from the
    // key.
    RaisePropertyChanged( () => SliderVisibility );
   }
  }

  public Visibility SliderVisibility
  {
   get
   {
    return SliderNotEnabled.Contains( ColorizerKey ) ? Visibility.Collapsed : Visibility.Visible;
   }
  }

  public void UpdateColorizer( ColorizerKeyType colorizerKey, HeatMapValueGradientColorizer colorizer )
  {
   ColorizerKey = colorizerKey;
   Colorizer.GradientStops.Clear();

   var gradientStopCollection = new GradientStopCollection();

   // In a three-stop colorizer the middle offset is forced to 0.2, so stops at 0, 0.5 and 1 become
   // 0, 0.2 and 1. Any other stop count keeps the offsets as given.
   Func<int, int, bool> checkCategoryIndex = ( currentIndex, colorsCount ) => currentIndex == 1 && colorsCount == 3;

   var stopsCount = colorizer.GradientStops.Count;
   for( var stopIndex = 0; stopIndex < stopsCount; stopIndex++ )
   {
    gradientStopCollection.Add( new GradientStop()
                                {
                                 Color = colorizer.GradientStops[stopIndex].Color,
                                 Offset = checkCategoryIndex( stopIndex, stopsCount ) ? 0.2 : colorizer.GradientStops[stopIndex].Offset
                                } );
   }

   Colorizer.GradientStops = gradientStopCollection;
   _gradientStopsCollection = null;
   RaisePropertyChanged( () => GradientStops );

   // The callback is optional; it gets the new key only after the stops and notifications are in
   // place.
   if( _colorizerUpdate != null )
   {
    _colorizerUpdate( colorizerKey );
   }
  }
 }
}
