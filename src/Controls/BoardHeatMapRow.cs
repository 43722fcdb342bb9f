/*
 * Plain data holder for one heatmap row: a header, a group flag with nesting depth, and its cells.
 * Every constructor starts a non-group row at depth 0. The two-argument form keeps the caller's
 * list rather than copying it.
 */
using System.Collections.Generic;

namespace BoardToolbox.Controls
{
 public class BoardHeatMapRow
 {
  public BoardHeatMapRow()
  {
   IsGroup = false;
   GroupDepth = 0;
   RowHeader = string.Empty;
   Cells = new List<BoardHeatmapCell>();
  }

  public BoardHeatMapRow(string header)
  {
   IsGroup = false;
   GroupDepth = 0;
   RowHeader = header;
   Cells = new List<BoardHeatmapCell>();
  }

  public BoardHeatMapRow(string header, List<BoardHeatmapCell> columnsValues)
  {
   IsGroup = false;
   GroupDepth = 0;
   RowHeader = header;
   Cells = columnsValues;
  }

  public bool IsGroup { get; set; }

  public int GroupDepth { get; set; }

  public string RowHeader { get; set; }

  public List<BoardHeatmapCell> Cells { get; set; }
 }
}
