using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell of a compressed table: its value and text, and indexes into the table's shared
    /// lists of formats, attributes, colours and fonts.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class DataCell
    {
        /// <summary>
        /// Row of the cell in the layout result.
        /// </summary>
        [DataMember]
        public int RowPosition { get; set; }

        /// <summary>
        /// Column of the cell in the layout result.
        /// </summary>
        [DataMember]
        public int ColumnPosition { get; set; }

        /// <summary>
        /// The value as received from the server; null for documents and time intervals.
        /// </summary>
        [DataMember]
        public object OriginalValue { get; set; }

        /// <summary>
        /// The value as shown.
        /// </summary>
        [DataMember]
        public string FormattedValue { get; set; }

        /// <summary>
        /// Text shown before the value.
        /// </summary>
        [DataMember]
        public string PreString { get; set; }

        /// <summary>
        /// Text shown after the value.
        /// </summary>
        [DataMember]
        public string PostString { get; set; }

        /// <summary>
        /// Index of the row's attribute in the table's row attributes.
        /// </summary>
        [DataMember]
        public ushort RowAttributeIndex { get; set; }

        /// <summary>
        /// Index of the column's attribute in the table's column attributes.
        /// </summary>
        [DataMember]
        public ushort ColumnAttributeIndex { get; set; }

        /// <summary>
        /// Index of the cell's format in the table's formats.
        /// </summary>
        [DataMember]
        public ushort CellFormatIndex { get; set; }

        /// <summary>
        /// Index of the cell's font family in the table's font families.
        /// </summary>
        [DataMember]
        public ushort FontFamilyIndex { get; set; }

        /// <summary>
        /// Index of the background in the table's colours.
        /// </summary>
        [DataMember]
        public ushort BackColorIndex { get; set; }

        /// <summary>
        /// Index of the text colour in the table's colours.
        /// </summary>
        [DataMember]
        public ushort ForeColorIndex { get; set; }

        /// <summary>
        /// Index of the right border colour in the table's colours.
        /// </summary>
        [DataMember]
        public ushort RightBorderBrushIndex { get; set; }

        /// <summary>
        /// Index of the bottom border colour in the table's colours.
        /// </summary>
        [DataMember]
        public ushort BottomBorderBrushIndex { get; set; }

        /// <summary>
        /// Thickness of the left border, in pixels.
        /// </summary>
        [DataMember]
        public byte LeftBorderThicknessEncoded { get; set; }

        /// <summary>
        /// Thickness of the right border, in pixels.
        /// </summary>
        [DataMember]
        public byte RightBorderThicknessEncoded { get; set; }

        /// <summary>
        /// Thickness of the bottom border, in pixels.
        /// </summary>
        [DataMember]
        public byte BottomBorderThicknessEncoded { get; set; }

        /// <summary>
        /// The background as an HTML colour, for HTML output.
        /// </summary>
        [DataMember]
        public string BackColorHtml { get; set; }

        /// <summary>
        /// The text colour as an HTML colour, for HTML output.
        /// </summary>
        [DataMember]
        public string ForeColorHtml { get; set; }

        /// <summary>
        /// The border colour as an HTML colour, for HTML output.
        /// </summary>
        [DataMember]
        public string BorderColorHtml { get; set; }
    }
}
