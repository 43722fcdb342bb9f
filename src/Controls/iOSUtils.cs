/*
 * Helper extensions and functions that prepare content for mobile tiles and data views.
 * ProcessTileLayout turns a layout response into ScreenInfoResult entries, one per data row and
 * configured value block. Their labels come from the group and label columns, and their colours
 * come from alert coding converted by BoardBrush.ToiOSBrush. The image helpers resolve a capsule
 * media file, a remote URL or a blob into the mobile cache folder and return a "MobileCache/"
 * relative path or null. GetDefaultTileBackground picks a colour from a fixed palette by capsule
 * name and stores it on the capsule, so later calls reuse it.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardCapsuleManager;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;

namespace BoardToolbox.Controls
{
    public static class iOSUtils
    {
        /// <summary>
        /// True only when drilling is enabled on the control and drill action 0 is a go-to-screen
        /// action.
        /// </summary>
        public static bool HasGoToScreenDrill(this BoardToolboxControlWithLayout control)
        {
            if (DrillDownHelper.DrillDownIsDisabledOnDataView(control))
                return false;
            return control.Layout.DrillDownActions.ContainsKey(0) &&
                   control.Layout.DrillDownActions[0] is GotoScreenDrillDownAction;
        }

        /// <summary>
        /// A null configuration counts as not executable.
        /// </summary>
        public static bool HasExecutableLayout(this ScreenTileConfiguration configuration)
        {
            if (configuration == null)
                return false;
            return LayoutUtilities.IsExecutable(configuration.Layout);
        }

        public static string GetBlobPicturePath(string database, object value)
        {
            // Download failures are swallowed, and the method returns null just as it does for a
            // value that is not a blob list.
            try
            {
                var blobData = value as List<BLOBType>;
                if (blobData != null)
                {
                    // Select is lazy, so FirstOrDefault downloads only the first blob; an empty
                    // list gives null.
                    var path = blobData.Select(blobType =>
                        ValueToImageSourceConverter.DownloadBlob(blobType, database, SilverlightServerSettings.Default.GetMobileCachePath()))
                        .FirstOrDefault();
                    if (path != null)
                        return "MobileCache/" + Path.GetFileName(path);
                }
            }
            catch
            {
            }
            return null;
        }

        public static string GetDataViewCellImagePath(string database, object value, string cpsPath,
            ImageCacheDownloader.GetMediaFunction getMediaFunction, HostDescription hostDescription)
        {
            if (value != null)
            {
                // The trimmed text is tried first as a capsule media file name and then as an http
                // or https URL; anything else returns null.
                var path = value.ToString().Trim();
                var folder = SilverlightServerSettings.Default.GetMobileCachePath();
                var boardImageId = BoardCapsuleManager.MediaMetaDataManager.FindGuidFromFileName(BoardContext.Current.CurrentCapsule, path);
                if (boardImageId != Guid.Empty)
                {

                        var imagePath = ImageCacheDownloader.GetBoardImageCachePath(cpsPath,
                            boardImageId, folder, getMediaFunction, hostDescription);
                        return "MobileCache/" + Path.GetFileName(imagePath);
                }

                if (path.StartsWith("http://") || path.StartsWith("https://"))
                {
                    var imagePath = ImageCacheDownloader.DownloadRemoteImage(path, folder);
                    return "MobileCache/" + Path.GetFileName(imagePath);
                }
            }
            return null;
        }

        public static List<ScreenInfoResult> ProcessTileLayout(ImageCacheDownloader.GetMediaFunction getMediaFunction, string cpsPath, TileLayout layout, LayoutResponse response)
        {
            // Any ErrorCode other than -1 yields a single result labelled "Layout error" with no
            // value.
            if ((int)response.ErrorCode != -1)
            {
                return new List<ScreenInfoResult>
                {
                    new ScreenInfoResult {Label = Localize.Me("Layout error")}
                };
            }
            else
            {
                var dtManager = new DefaultDataTableBuilder();
                var dt = dtManager.BuildDataStructure(null, layout.CoreLayout, response);
                var results = new List<ScreenInfoResult>();
                if (dt.Rows.Count > 0)
                {
                    // Starts from the table's first label column, which is overridden when a
                    // column of the layout's label block is found.
                    int labelPosition = dt.FirstLabelColumnPosition;
                    Dictionary<int, Block> blocksInValues = new Dictionary<int, Block>();
                    // Columns are classified from row 0 only, and the resulting map from column
                    // index to block is applied to every row.
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        BoardDataViewValue value = (BoardDataViewValue)dt.Rows[0][i];
                        if (value.ColumnAttribute != null)
                        {
                            if (value.ColumnAttribute.BlockID == layout.LabelBlockId)
                                labelPosition = i;
                            if (layout.ValueBlocksIds.Contains(value.ColumnAttribute.BlockID))
                                blocksInValues.Add(i, layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID));
                        }
                    }
                    if (blocksInValues.Any())
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            StringBuilder labelSb = new StringBuilder();
                            // Each formatted group value is followed by a space, and the label
                            // column value is appended only when ByRowIdx is non-empty.
                            dtManager.GroupDescriptions.ForEach(x => labelSb.Append(((BoardDataViewValue)row[x]).FormattedValue + " "));
                            if (layout.CoreLayout.ByRowIdx.Count > 0)
                                labelSb.Append(((BoardDataViewValue) row[labelPosition]).FormattedValue);
                            foreach (var blockInValue in blocksInValues)
                            {
                                string labelFormatted = labelSb.ToString();
                                // With group "North ", label "Q1" and two value blocks named Sales
                                // and Cost, the labels become "Sales North Q1" and "Cost North
                                // Q1".
                                if (blocksInValues.Count > 1 || layout.CoreLayout.ByRowIdx.Count == 0)
                                    labelFormatted = blockInValue.Value.Label + " " + labelFormatted;
                                var value = (BoardDataViewValue)row[blockInValue.Key];
                                // Value joins the pre-symbol, the formatted value and the
                                // post-symbol, so "$", "1,200" and an empty suffix give "$1,200".
                                var res = new ScreenInfoResult
                                {
                                    Label = labelFormatted,
                                    Value = $"{value.PreSymbol}{value.FormattedValue}{value.PostSymbol}"
                                };
                                if (blockInValue.Value.AlertType != AlertTypeEnum.None)
                                {
                                    // Alert colouring applies only to blocks with an alert type
                                    // and an alert value that is not NaN.
                                    double alertValue = blockInValue.Value.GetAlertValue(layout.CoreLayout, value, dt);
                                    if (!double.IsNaN(alertValue))
                                    {
                                        var color = LayoutUtilities.DetermineColorCoding(alertValue, blockInValue.Value, true);
                                        if (color != null)
                                        {
                                            res.Background = BoardBrush.ToiOSBrush(color.BackColor, cpsPath, getMediaFunction,
                                                BoardContext.Current.SelectedHost);
                                            // Without a text colour, the foreground is the
                                            // contrast of the back colour; with neither,
                                            // Foreground stays null and TileForeground computes a
                                            // contrast from the background.
                                            if (color.TextColor != null)
                                                res.Foreground = HtmlUtils.BrushToHtmlString(color.TextColor, "#000000", true);
                                            else if (color.BackColor != null)
                                                res.Foreground = HtmlUtils.ContrastColor(color.BackColor);
                                        }
                                    }
                                }
                                results.Add(res);
                            }
                        }
                    }
                }
                return results;
            }
        }

        public static Brush GetDefaultTileBackground(this Capsule cps)
        {
            // The assignment inside ?? stores the chosen colour on the capsule on the first call,
            // so later calls parse the saved string.
            return new BrushConverter().ConvertFromString(cps.DefaultTileBackground ?? (cps.DefaultTileBackground = GetRandomBackground(cps.Name))) as Brush;
        }

        private static string GetRandomBackground(string capsuleName)
        {
            string[] allBackgrounds = new[] { "#ff6ecc5b", "#ff5bcc80", "#ffdc9734", "#ffc35947", "#ff5d80d1", "#ff4aa2f7", "#ff9c86e3", "#ffa7ded3" };
            // The capsule name's hash seeds Random, so equal names with equal hashes pick the same
            // palette entry; capsuleName must not be null.
            return allBackgrounds[new Random(capsuleName.GetHashCode()).Next(allBackgrounds.Length)];
        }
    }
}
