/*
 * Holds one heatmap value together with the indices of its source table row and column.
 */
using System;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
 public class BoardHeatmapCell
 {
  private string _description;

  public IBoardDataViewValue Value { get; set; }

  public int BoardTableRowIndex { get; set; }

  public int BoardTableColumnIndex { get; set; }

  public Func<int, int, string> TooltipFunc { get; set; }

  public string Description
  {
   get
   {
    // Null or empty results are not cached, so TooltipFunc runs again on the next read;
    // TooltipFunc must be set before the first read.
    if( string.IsNullOrEmpty( _description ) )
    {
     _description = TooltipFunc.Invoke( BoardTableRowIndex, BoardTableColumnIndex );
    }

    return _description;
   }
  }
 }
}
