/*
 * Turns board controls into HTML fragments with CSS styling and makes them serializable through
 * data contracts. The base class renders a title heading and an optional annotation. It also
 * offers static helpers that build CSS declaration strings; the inline and standalone wrappers
 * differ only in separator and indentation, and both go through one private builder. The data view
 * subclass takes a compressed data table at construction, reads its configuration, and renders the
 * table once into HtmlTable, then again on each ToHtml call. Table rendering first works out
 * widths and group flags per column, then writes a header row, then emits a heading row whenever a
 * group column's value changes before each data row's cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Windows;
using BoardSilverlightSharedStructures;
using System.Windows.Media;
using BoardUtilities;
using BoardSharedStructures;
using BoardBaseClasses;
using System.Web;
using DravaBex.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Serialized under a data contract: only members marked DataMember are written, and the
    /// KnownType list lets the serializer accept these subclasses where the base type is declared.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    [KnownType(typeof(BoardMobileLabelControl))]
    [KnownType(typeof(BoardMobileDataView))]
    [KnownType(typeof(BoardMobileImage))]
    [KnownType(typeof(BoardMobileRtf))]
    public class BoardMobileControl 
    {
        [DataMember]
        public string LayoutTitle { get; set; }
        /// <summary>
        /// Written into the output without HTML encoding, so it must already be markup; the data
        /// view fills it from AnnotationToHtml.
        /// </summary>
        [DataMember]
        public string LayoutAnnotation { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Builds an h1 holding the encoded title, then the annotation in a div if requested; this
        /// base version does not read cssContainer.
        /// </summary>
        public virtual string ToHtml(Boolean showAnnotation, List<string> cssContainer)
        {
            StringBuilder sb = new StringBuilder ();
            
            sb.Append("<h1>");
            // A title that is null, empty or only whitespace (for example "  ", which Trim turns
            // into an empty string) becomes "&nbsp;"; any other title is encoded, so "A&B" is
            // written as "A&amp;B".
            sb.Append(string.IsNullOrEmpty(LayoutTitle) || string.IsNullOrEmpty(LayoutTitle.Trim()) ? "&nbsp;" : HttpUtility.HtmlEncode(LayoutTitle));
            sb.AppendLine("</h1>");

            if (showAnnotation)
            {
                sb.Append("<div>");
                sb.Append(LayoutAnnotation);
                sb.AppendLine("</div>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Wraps the annotation in a FlowDocument root with the WPF XAML namespaces so the
        /// converter receives a complete document, converts it to HTML, then turns image markers
        /// into img tags.
        /// </summary>
        public static string AnnotationToHtml(string annotation)
        {
            string answer = HtmlFromXamlConverter.ConvertXamlToHtml(
                string.Format("<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">{0}</FlowDocument>"
                , annotation), false);

            // Plain text replacement with no encoding: "startimage-a.png-endimage" becomes "<img
            // src='a.png'/>"; markers that are not paired are replaced independently.
            return answer.Replace("startimage-", "<img src='").Replace("-endimage", "'/>");
        }

        /// <summary>
        /// Produces declarations for a style attribute, all on one line, separated by single spaces
        /// and not indented.
        /// </summary>
        public static string MakeCSSStyleInline(
            string borderColor, string foreColor, string backColor,
            string fontFamily, string fontWeight, double fontSize, string fontStyle, System.Windows.TextAlignment textAlign,
            double width, double height, Boolean? textWrap)
        {
            return  MakeCSSStyle(true, borderColor,  foreColor,  backColor,
          fontFamily,  fontWeight,  fontSize,  fontStyle,  textAlign,
          width,  height,  textWrap);
        }
        /// <summary>
        /// Produces one declaration per line, each indented by two spaces and followed by a
        /// newline, in the layout of a stylesheet rule body.
        /// </summary>
        public static string MakeCSSStyleStandalone(
            string borderColor, string foreColor, string backColor,
            string fontFamily, string fontWeight, double fontSize, string fontStyle, System.Windows.TextAlignment textAlign,
            double width, double height, Boolean? textWrap)
        {
            return MakeCSSStyle(false, borderColor, foreColor, backColor,
          fontFamily, fontWeight, fontSize, fontStyle, textAlign,
          width, height, textWrap);
        }

        /// <summary>
        /// Emits only font weight, text alignment and font style, each prefixed by two spaces and
        /// followed by one space. For example, (null, "Italic", Center) gives "  font-weight:
        /// normal;   text-align: center;   font-style: italic; ". fontStyle must not be null
        /// because ToLower is called on it.
        /// </summary>
        public static string MakeCellCSSStyle(
                  string fontWeight, string fontStyle, System.Windows.TextAlignment textAlign)
        {
            string terminator = " ";
            string tab = "  ";

            StringBuilder css = new StringBuilder();
            css.Append(tab);
            css.Append(string.Format("font-weight: {0};", (string.IsNullOrEmpty(fontWeight) ? "normal" : fontWeight.ToLower())));
            css.Append(terminator);
            css.Append(tab);
            css.Append(string.Format("text-align: {0};", textAlign.ToString().ToLower()));
            css.Append(terminator);
            css.Append(tab);
            css.Append(string.Format("font-style: {0};", fontStyle.ToLower()));
            css.Append(terminator);

            return css.ToString();
        }

        /// <summary>
        /// Writes declarations in a fixed order: border, color, background, family, weight, size,
        /// style, alignment, width, height, white-space. Border, width, height and white-space are
        /// optional. A missing family and a zero size are replaced by defaults before anything is
        /// written.
        /// </summary>
        static string MakeCSSStyle(bool inline, string borderColor, string foreColor, string backColor,
            string fontFamily, string fontWeight, double fontSize, string fontStyle, System.Windows.TextAlignment textAlign,
            double width, double height, Boolean? textWrap)
        {
            // The inline flag picks the separator and indent for every declaration: a space and no
            // indent, or a newline and a two-space indent.
            string terminator = (inline ? " " : Environment.NewLine);
            string tab = (inline ? string.Empty : "  ");

            if (string.IsNullOrEmpty(fontFamily))
                fontFamily = "Tahoma";

            if (fontSize == 0)
                fontSize = 11;
            StringBuilder css = new StringBuilder();
            // A null border color leaves out the border declaration entirely; DataViewToHtml
            // passes null so its cells get no border from this string.
            if (borderColor != null)
            {
                css.Append(tab);
                css.Append(string.Format("border: 1px solid {0};", borderColor));
                css.Append(terminator);
            }
            css.Append(tab);
            css.Append(string.Format("color: {0};", foreColor));
            css.Append(terminator);
            css.Append(tab);
            css.Append(string.Format("background-color: {0};", backColor));
            css.Append(terminator);
            css.Append(tab);
            // Adds Arial as a fallback unless the family is exactly "Arial" (the comparison is
            // case-sensitive): "Verdana" gives "font-family: Verdana, Arial;" and a null family
            // gives "font-family: Tahoma, Arial;".
            css.Append(string.Format("font-family: {0}{1};", fontFamily, fontFamily == "Arial" ? "" : ", Arial"));
            css.Append(terminator);
            css.Append(tab);
            // Weight is lowercased with a default of normal, so "Bold" gives "font-weight: bold;"
            // and null or "" gives "font-weight: normal;".
            css.Append(string.Format("font-weight: {0};", (string.IsNullOrEmpty(fontWeight) ? "normal" : fontWeight.ToLower())));
            css.Append(terminator);
            css.Append(tab);
            // The "0" format rounds to a whole number, so 10.6 becomes "font-size: 11px;"; width
            // and height use the same rounding.
            css.Append(string.Format("font-size: {0:0}px;", fontSize));
            css.Append(terminator);
            css.Append(tab);
            // A null fontStyle throws a NullReferenceException here; callers pass a value from the
            // configuration or a FontStyles name.
            css.Append(string.Format("font-style: {0};", fontStyle.ToLower()));
            css.Append(terminator);
            css.Append(tab);
            // The enum name is lowercased: Left, Right, Center and Justify become left, right,
            // center and justify.
            css.Append(string.Format("text-align: {0};", textAlign.ToString().ToLower()));
            css.Append(terminator);

            // Only positive sizes are written, so callers pass 0 to leave width or height to the
            // browser.
            if (width > 0)
            {
                css.Append(tab);
                css.Append(string.Format("width: {0:0}px;", width));
                css.Append(terminator);
            }

            if (height > 0)
            {
                css.Append(tab);
                css.Append(string.Format("height: {0:0}px;", height));
                css.Append(terminator);
            }

            // A null textWrap omits the white-space declaration; true and false select between the
            // two declarations below.
            if (textWrap != null)
            {
                css.Append(tab);
                if (textWrap.Value)
                {
                    css.Append("white-space: wrap");
                }
                else
                {
                    css.Append("white-space: nowrap");
                }
                css.Append(terminator);
            }
    
            return css.ToString();
        }
    }

    /// <summary>
    /// Holds a data view rendered to HTML. The table source and configuration are not data members,
    /// so only the title, annotation, id, HtmlTable and temporary image fields are serialized.
    /// </summary>
    [DataContract(Namespace = "http://jalmenia.com/Schemas/")]
    [KnownType(typeof(TransitDataView))]
    public class BoardMobileDataView : BoardMobileControl
    {
        public CompressedDataTable DataSet { get; set; }
        /// <summary>
        /// Row attributes supplied by the caller, indexed by a cell's RowAttributeIndex to read the
        /// entity and element indexes for drill-down markup.
        /// </summary>
        SpreadRowAttribute[] m_rowAttr;
        /// <summary>
        /// Used only to look up the drill-down screen id when rendering.
        /// </summary>
        Layout m_layout;
        [DataMember]
        public string HtmlTable { get; set; }
        [DataMember]
        public string TempImagePath { get; set; }
        [DataMember]
        public Size TempImageSize { get; set; }

        public TransitDataViewConfigurationProperties ConfigurationProperties
        {
            get;
            set;
        }

        /// <summary>
        /// Assignment order matters: DataSet and ConfigurationProperties must be set before
        /// DataViewToHtml runs, because it reads both.
        /// </summary>
        public BoardMobileDataView(TransitToolboxControl silverCtrl, CompressedDataTable dataSet, SpreadRowAttribute[] rowAttr, Layout layout)
            : base()
        {
            LayoutTitle = silverCtrl.coreLayout.Title;
            m_rowAttr = rowAttr;
            m_layout = layout;
            DataSet = dataSet;

            // The annotation is converted to HTML once here; ToHtml emits the stored result.
            LayoutAnnotation = AnnotationToHtml(silverCtrl.ConfigurationProperties.Annotation);
            Id = silverCtrl.objectGuid;
            // The cast throws InvalidCastException if the control's properties are not a
            // TransitDataViewConfigurationProperties.
            ConfigurationProperties = (TransitDataViewConfigurationProperties)silverCtrl.ConfigurationProperties;

            // DataViewToHtml does not read its argument, so this cached copy matches the table
            // that ToHtml renders later from the same data.
            HtmlTable = this.DataViewToHtml(null);
        }

        /// <summary>
        /// Same heading and annotation as the base class, with a freshly rendered table between
        /// them instead of the cached HtmlTable.
        /// </summary>
        public override string ToHtml(Boolean showAnnotation, List<string> cssContainer)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<h1>");
            sb.Append(string.IsNullOrEmpty(LayoutTitle) || string.IsNullOrEmpty(LayoutTitle.Trim()) ? "&nbsp;" : HttpUtility.HtmlEncode(LayoutTitle));
            sb.AppendLine("</h1>");

                sb.AppendLine("<div>");
                sb.AppendLine( this.DataViewToHtml(cssContainer));
                sb.AppendLine("</div>");


            if (showAnnotation)
            {
                sb.Append("<div>");
                sb.Append(LayoutAnnotation);
                sb.AppendLine("</div>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Renders the table with a border on the table element. When cssContainer is given, each
        /// distinct style string is stored once in that list and cells reference it by its list
        /// index as a class-name suffix; when it is null, styles are written inline.
        /// </summary>
        private string DataViewToHtmlWithFormatting(List<string> cssContainer)
        {
            double[] widths = new double[DataSet.Columns.Count];
            string[] prevGroupValue =new string[DataSet.Columns.Count];
            Boolean[] IsAGroup = new Boolean[DataSet.Columns.Count];

            for (int ii = 0; ii < DataSet.Columns.Count; ii++)
            {
                if (DataSet.Groups.Contains(DataSet.Columns[ii]))
                {
                    IsAGroup[ii] = true;
                }

                // Column ii takes its width from the attribute at ii + 1. With three columns and
                // three attributes, column 2 needs Length > 3, so it falls back to 120.
                if (ConfigurationProperties.ColWidths != null &&
                    DataSet.SpreadColAttributes.Length > (ii + 1) &&
                   ConfigurationProperties.ColWidths.ContainsKey( DataSet.SpreadColAttributes[ii + 1].BlockID))
                {
                    widths[ii] = ConfigurationProperties.ColWidths[DataSet.SpreadColAttributes[ii + 1].BlockID];
                }
                else
                {
                    widths[ii] = 120;
                    
                }
            }

            // Number of group columns, subtracted from the column count to size the colSpan of
            // group heading rows.
            int GroupCount = IsAGroup.Count(b => b == true);

            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("<table class=\"dataView\" style=\"border: 1px solid {0}; border-collapse: collapse;\">",ConfigurationProperties.BorderHTML));
            sb.AppendLine("<thead>");
            sb.AppendLine (" <tr>");


            for (int ii = 0; ii < DataSet.Columns.Count; ii++)
            {
                // Group columns get no header cell unless groups are flattened, in which case they
                // appear as ordinary columns.
                if (IsAGroup[ii] && ! ConfigurationProperties.FlattenGroups)
                    continue; // only the first element 

                // Identical style strings share one entry. For example, if every header has the
                // same style, the first call adds it at index 0 and all headers get class
                // "thheader0".
                if (cssContainer != null)
                {
                    string style = MakeCSSStyleStandalone(
                        ConfigurationProperties.BorderHTML,
                        ConfigurationProperties.HeaderForegroundHTML,
                        ConfigurationProperties.HeaderBackgroundHTML,
                        ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle, System.Windows.TextAlignment.Left,
                        widths[ii], 0,
                        ConfigurationProperties.WrapHeaders);

                    if (!cssContainer.Contains(style))
                    {
                        cssContainer.Add(style);
                    }

                    sb.Append("        <th class=\"thheader");
                    sb.Append(cssContainer.IndexOf(style));
                    sb.Append("\">");

                }
                else
                {
                    string inlineStyle = MakeCSSStyleInline(
                        ConfigurationProperties.BorderHTML,
                        ConfigurationProperties.HeaderForegroundHTML,
                        ConfigurationProperties.HeaderBackgroundHTML,
                        ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle, System.Windows.TextAlignment.Left,
                        widths[ii], 0,
                       ConfigurationProperties.WrapHeaders);

                    sb.Append("        <th style=\"");
                    sb.Append(inlineStyle);
                    sb.Append("\">");
                }
                sb.Append(HttpUtility.HtmlEncode(DataSet.Columns[ii]));
                sb.AppendLine("</th>");
            }

            
            sb.AppendLine (" </tr>");
            sb.AppendLine("</thead>");
            sb.AppendLine("<tbody>");
            
            
            // Row 0 is skipped, so body rows start at index 1; the header text comes from Columns
            // instead.
            for (int r = 1; r < DataSet.Rows.Count; r++)
            {
                if (!ConfigurationProperties.FlattenGroups)
                {
                
                for (int c = 0; c < DataSet.Columns.Count; c++)
                {
                    if (IsAGroup[c])
                        {
                            string newValue = DataSet.Rows[r][c].FormattedValue;
                        
                            // A heading row is emitted when a group column's formatted value
                            // differs from the value seen in the previous row for that column and
                            // is not empty.
                            if (prevGroupValue[c] != newValue && !string.IsNullOrEmpty(newValue))
                                {
                                    sb.AppendLine("    <tr class=\"grouprow\">");
                                    if (cssContainer != null)
                                    {
                                        string style = MakeCSSStyleStandalone(
                                            ConfigurationProperties.BorderHTML,
                                            ConfigurationProperties.GroupByForegroundHTML,
                                            ConfigurationProperties.GroupByBackgroundHTML,
                                            ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle, System.Windows.TextAlignment.Left,
                                            0, 0,
                                            null);

                                        if (!cssContainer.Contains(style))
                                        {
                                            cssContainer.Add(style);
                                        }


                                        sb.Append("        <td class=\"autoStyle");

                                        sb.Append(cssContainer.IndexOf(style));
                                    }
                                    else
                                    {
                                        string inlineStyle = MakeCSSStyleInline(
                                           ConfigurationProperties.BorderHTML,
                                           ConfigurationProperties.GroupByForegroundHTML,
                                           ConfigurationProperties.GroupByBackgroundHTML,
                                           ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle,
                                           System.Windows.TextAlignment.Left,
                                           0, 0,
                                           null);

                                        sb.Append("        <td style=\"");
                                        sb.Append(inlineStyle);
                                    }

                                    // The group heading spans all non-group columns. Substring
                                    // drops up to the first eight characters, so "abcdefghij" is
                                    // shown as "ij" and shorter values as "".
                                    sb.AppendLine(string.Format(" colSpan=\"{0}\"><div class=\"groupleftblock\" ></div>{1}</td>", DataSet.Columns.Count - GroupCount, HttpUtility.HtmlEncode(newValue.Substring(System.Math.Min ( 8, newValue.Length)))));
                                    sb.AppendLine(" </tr>");
                                }

                                // The tracked value is updated even when it is empty. Values "A",
                                // "", "A" in consecutive rows therefore produce two headings for
                                // "A".
                                prevGroupValue[c] = newValue;
                            }

                    }
                }

                sb.AppendLine (" <tr>");

                // The cell count per row is taken from row 0's length rather than from Columns.
                for (int c = 0; c < DataSet.Rows[0].Length; c++)
                {

                    if (IsAGroup[c] && !ConfigurationProperties.FlattenGroups)
                        continue; // only the first element

                    DataCell dc = DataSet.Rows[r][c];

                    // With PrintColors off, every cell is black on white with a black border,
                    // whatever colors the cell holds.
                    string borderHtml = ConfigurationProperties.PrintColors ? dc.BorderColorHtml : "#000000";
                    string foreHtml = ConfigurationProperties.PrintColors ? dc.ForeColorHtml : "#000000";
                    string backHtml = ConfigurationProperties.PrintColors ? dc.BackColorHtml : "#FFFFFF";

                    // A null format slot is replaced by a default DataCellFormat, so its bold,
                    // italic, size and alignment values apply.
                    DataCellFormat dcf = DataSet.CellFormats[dc.CellFormatIndex];
                    if (dcf == null)
                    {
                        dcf = new DataCellFormat();
                    }
                    
                    
                    if (cssContainer != null)
                    {
                        string style = MakeCSSStyleStandalone(
                            borderHtml, foreHtml, backHtml,
                           DataSet.FontFamilies[dc.FontFamilyIndex], (dcf.IsBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal).ToString(), dcf.FontSize,  (dcf.IsItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal).ToString(), (System.Windows.TextAlignment) dcf.TextAlignmentEncoded,
                            widths[c], 0,
                            null);

                        if (!cssContainer.Contains(style))
                        {
                            cssContainer.Add(style);
                        }


                        sb.Append("        <td class=\"autoStyle");

                        sb.Append(cssContainer.IndexOf(style));
                    }
                    else
                    {
                        string cellStyle = MakeCSSStyleInline(
                             borderHtml,  foreHtml, backHtml,
                            DataSet.FontFamilies[dc.FontFamilyIndex], (dcf.IsBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal).ToString(), dcf.FontSize, (dcf.IsItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal).ToString(), (System.Windows.TextAlignment) dcf.TextAlignmentEncoded,
                            widths[c], 0,
                            null);

                        sb.Append("        <td style=\"");
                        sb.Append(cellStyle);
                    }

 


                    sb.Append("\">");
                    sb.Append(HttpUtility.HtmlEncode(dc.PreString + dc.FormattedValue + dc.PostString));
                    sb.AppendLine("</td>");
                }
                sb.AppendLine(" </tr>");
            }

            
            sb.AppendLine("</tbody>");
            sb.AppendLine("</table>");
            return sb.ToString();
        }


        /// <summary>
        /// Renders the table that ToHtml and the constructor use. Styles are always inline, and
        /// cells get classes for row and column kind plus an optional drill-down wrapper. The
        /// cssContainer argument is not read.
        /// </summary>
        private string DataViewToHtml(List<string> cssContainer)
        {
            // Guid.Empty means the layout has no drill screen, so no drill-down div is ever
            // opened.
            Guid drilldownId = BoardUtilities.Utils.GetDrillScreen(m_layout);

            Boolean isUsingDrill = drilldownId != System.Guid.Empty;

            int len = DataSet.Columns.Count;
            double[] widths = new double[len];
            string[] prevGroupValue = new string[len];
            Boolean[] IsAGroup = new Boolean[len];

            for (int ii = 0; ii < len; ii++)
            {
                if (DataSet.Groups.Contains(DataSet.Columns[ii]))
                {
                    IsAGroup[ii] = true;
                }

                if (ConfigurationProperties.ColWidths != null &&
                    DataSet.SpreadColAttributes.Length > (ii + 1) &&
                   ConfigurationProperties.ColWidths.ContainsKey(DataSet.SpreadColAttributes[ii + 1].BlockID))
                {
                    widths[ii] = ConfigurationProperties.ColWidths[DataSet.SpreadColAttributes[ii + 1].BlockID];
                }
                else
                {
                    widths[ii] = 120;
                }
            }

            int GroupCount = IsAGroup.Count(b => b == true);

            StringBuilder sb = new StringBuilder();

            // No border is set on the table or in any cell style here; border and layout
            // appearance are left to the dataView, thheader and row/column classes.
            sb.AppendLine("<table class=\"dataView\" >");
            sb.AppendLine("<thead>");
            sb.AppendLine("<tr>");

            for (int ii = 0; ii < DataSet.Columns.Count; ii++)
            {
                if (IsAGroup[ii] && !ConfigurationProperties.FlattenGroups)
                    continue; // only the first element 


                    // Standalone format puts newline-separated declarations inside the style
                    // attribute, which browsers accept as whitespace.
                    string style = MakeCSSStyleStandalone(
                        null,
                        ConfigurationProperties.HeaderForegroundHTML,
                        ConfigurationProperties.HeaderBackgroundHTML,
                        ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle, System.Windows.TextAlignment.Left,
                        widths[ii], 0,
                        ConfigurationProperties.WrapHeaders);


                    sb.Append("        <th class=\"thheader\" style=\"");
                    sb.Append(style);
                    sb.Append("\">");
                
                sb.Append(HttpUtility.HtmlEncode(DataSet.Columns[ii]));
                sb.AppendLine("</th>");
            }


            sb.AppendLine("</tr>");
            sb.AppendLine("</thead>");
            sb.AppendLine("<tbody>");

            // Body rows start at 1, as in the formatted variant.
            for (int r = 1; r < DataSet.Rows.Count; r++)
            {
                if (!ConfigurationProperties.FlattenGroups)
                {

                    for (int c = 0; c < DataSet.Columns.Count; c++)
                    {
                        if (IsAGroup[c])
                        {
                            string newValue = DataSet.Rows[r][c].FormattedValue;

                            if (prevGroupValue[c] != newValue && !string.IsNullOrEmpty(newValue))
                            {
                                sb.AppendLine("<tr class=\"grouprow\" >");


                                    // Group heading style has no border and no width, so only
                                    // colors and font settings come from the configuration.
                                    string style = MakeCSSStyleInline(
                                       null,
                                       ConfigurationProperties.GroupByForegroundHTML,
                                       ConfigurationProperties.GroupByBackgroundHTML,
                                       ConfigurationProperties.FontFamily, ConfigurationProperties.FontWeight, ConfigurationProperties.FontSize, ConfigurationProperties.FontStyle,
                                       System.Windows.TextAlignment.Left,
                                       0, 0,
                                       null);

                                    sb.Append("<td style=\"");
                                    sb.Append(style);
                                    sb.Append("\"");
                                

                                // Spans the non-group columns and drops up to the first eight
                                // characters of the value, as in the formatted variant.
                                sb.AppendLine(string.Format(" colSpan=\"{0}\"><div class=\"groupleftblock\" ></div>{1}</td>", DataSet.Columns.Count - GroupCount, HttpUtility.HtmlEncode(newValue.Substring(System.Math.Min(8, newValue.Length)))));
                                sb.AppendLine("</tr>");
                            }

                            // Updated even for empty values, so a group value that returns after
                            // an empty row gets a new heading.
                            prevGroupValue[c] = newValue;
                        }

                    }
                }

                sb.AppendLine("<tr>");

                for (int c = 0; c < DataSet.Rows[0].Length; c++)
                {

                    if (IsAGroup[c] && !ConfigurationProperties.FlattenGroups)
                        continue; // only the first element

                    DataCell dc = DataSet.Rows[r][c];

                    // Row kind class from the cell's row attribute, chosen only when the index is
                    // in range; any other kind leaves it empty.
                    string classStr = String.Empty;
                    if (DataSet.SpreadRowAttributes.Length > dc.RowAttributeIndex &&
                        DataSet.SpreadRowAttributes[(int)dc.RowAttributeIndex].LTVGtype == DataCellLTVGenum.Value)
                    {
                        classStr = "rowvalue";
                    }
                    else if (DataSet.SpreadRowAttributes.Length > dc.RowAttributeIndex &&
                        DataSet.SpreadRowAttributes[(int)dc.RowAttributeIndex].LTVGtype == DataCellLTVGenum.GrandTotal)
                    {
                        classStr = "rowgrandtotal";
                    }
                    else if (DataSet.SpreadRowAttributes.Length > dc.RowAttributeIndex &&
                        DataSet.SpreadRowAttributes[(int)dc.RowAttributeIndex].LTVGtype == DataCellLTVGenum.Total)
                    {
                        classStr = "rowtotal";
                    }

                    // Column kind class. Description columns can also carry a drill-down wrapper,
                    // built here when the row attribute has a non-zero entity index.
                    String classStr2 = String.Empty;
                    StringBuilder drilldownConstrb = null;

                    if (DataSet.SpreadColAttributes.Length > dc.ColumnAttributeIndex &&
                        DataSet.SpreadColAttributes[(int)dc.ColumnAttributeIndex].LTVGtype == DataCellLTVGenum.Value)
                    {
                        classStr2 = "colvalue";
                    }
                    else if (DataSet.SpreadColAttributes.Length > dc.ColumnAttributeIndex &&
                        DataSet.SpreadColAttributes[(int)dc.ColumnAttributeIndex].LTVGtype == DataCellLTVGenum.GrandTotal)
                    {
                        classStr2 = "colgrandtotal";
                    }
                    else if (DataSet.SpreadColAttributes.Length > dc.ColumnAttributeIndex &&
                        DataSet.SpreadColAttributes[(int)dc.ColumnAttributeIndex].LTVGtype == DataCellLTVGenum.Total)
                    {
                        classStr2 = "coltotal";
                    }
                    else if (DataSet.SpreadColAttributes.Length > dc.ColumnAttributeIndex &&
                        DataSet.SpreadColAttributes[(int)dc.ColumnAttributeIndex].LTVGtype == DataCellLTVGenum.Description)
                    {
                        classStr2 = "coldescription";

                        // Reads m_rowAttr by the cell's index without a range check, unlike the
                        // SpreadRowAttributes reads above.
                        if (m_rowAttr[(int)dc.RowAttributeIndex].EntityIdx != 0)
                        {
                            drilldownConstrb = new StringBuilder();

                            // DrillSelect holds "entity=element". For example, EntityIdx 3 and
                            // ElementIdx 17 give DrillSelect="3=17".
                            if (isUsingDrill)
                            {
                                drilldownConstrb.Append("<div class='drillbutton' DrillScreenId=\"");
                                drilldownConstrb.Append(drilldownId);
                                drilldownConstrb.Append("\" DrillSelect=\"");
                                drilldownConstrb.Append(m_rowAttr[(int)dc.RowAttributeIndex].EntityIdx);
                                drilldownConstrb.Append("=");
                                drilldownConstrb.Append(m_rowAttr[(int)dc.RowAttributeIndex].ElementIdx);
                                drilldownConstrb.Append("\" >");
                            }
                        }
                    }

                    // With PrintColors off, cells render black on white; the border argument is
                    // null either way.
                    string foreHtml = ConfigurationProperties.PrintColors ? dc.ForeColorHtml : "#000000";
                    string backHtml = ConfigurationProperties.PrintColors ? dc.BackColorHtml : "#FFFFFF";

                    DataCellFormat dcf = DataSet.CellFormats[dc.CellFormatIndex];
                    if (dcf == null)
                    {
                        dcf = new DataCellFormat();
                    }

                    {
                        string style = MakeCSSStyleStandalone(
                            null, foreHtml, backHtml,
                           DataSet.FontFamilies[dc.FontFamilyIndex], (dcf.IsBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal).ToString(), dcf.FontSize, (dcf.IsItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal).ToString(), (System.Windows.TextAlignment)dcf.TextAlignmentEncoded,
                            widths[c], 0,
                            null);


                        // Writes both class names with a space between them, such as "rowtotal
                        // colvalue"; either one can be empty, leaving only a stray space.
                        sb.Append("<td class=\"");


                        sb.Append(classStr);
                        sb.Append(" ");
                        sb.Append(classStr2);

                        sb.Append("\" style=\"");

                        sb.Append(style);
                        sb.Append("\" >");


                    }

                    if (drilldownConstrb != null)
                    {
                        sb.Append(drilldownConstrb.ToString());
                    }

                    sb.Append(HttpUtility.HtmlEncode(dc.PreString + dc.FormattedValue + dc.PostString));

                    // The div is closed only if one was opened. A non-zero entity with no drill
                    // screen leaves the builder empty, so nothing is opened or closed.
                    if (drilldownConstrb != null && drilldownConstrb.Length > 0)
                    {
                        sb.Append("</div>");
                    }

                    sb.AppendLine("</td>");
                }
                sb.AppendLine("</tr>");
            }


            sb.AppendLine("</tbody>");
            sb.AppendLine("</table>");
            return sb.ToString();
        }

    }
}
