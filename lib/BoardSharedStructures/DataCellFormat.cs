using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The format of a cell of a compressed table. Equal formats are stored once and shared by
    /// index, so a format is compared by value.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class DataCellFormat : IEquatable<DataCellFormat>
    {
        /// <summary>
        /// Creates a plain format: left aligned, no wrapping, default size.
        /// </summary>
        public DataCellFormat()
        {
            FontSize = double.NaN;
        }

        /// <summary>
        /// Creates a format from its parts.
        /// </summary>
        public DataCellFormat(byte textAlignment, bool isHighlighted, bool isItalic, bool isBold, bool isEditable, byte textWrapping, double fontSize)
        {
            TextAlignmentEncoded = textAlignment;
            IsHighlighted = isHighlighted;
            IsItalic = isItalic;
            IsBold = isBold;
            IsEditable = isEditable;
            TextWrappingEncoded = textWrapping;
            FontSize = fontSize;
        }

        /// <summary>
        /// The text alignment, as the value of <see cref="System.Windows.TextAlignment"/>.
        /// </summary>
        [DataMember]
        public byte TextAlignmentEncoded { get; set; }

        /// <summary>
        /// The text wrapping, as the value of <see cref="System.Windows.TextWrapping"/>.
        /// </summary>
        [DataMember]
        public byte TextWrappingEncoded { get; set; }

        /// <summary>
        /// The cell is highlighted (its block accepts data entry).
        /// </summary>
        [DataMember]
        public bool IsHighlighted { get; set; }

        /// <summary>
        /// The cell accepts data entry.
        /// </summary>
        [DataMember]
        public bool IsEditable { get; set; }

        /// <summary>
        /// Bold text.
        /// </summary>
        [DataMember]
        public bool IsBold { get; set; }

        /// <summary>
        /// Italic text.
        /// </summary>
        [DataMember]
        public bool IsItalic { get; set; }

        /// <summary>
        /// Font size; NaN for the default.
        /// </summary>
        [DataMember]
        public double FontSize { get; set; }

        /// <summary>
        /// Two formats are equal when all their parts are.
        /// </summary>
        public bool Equals(DataCellFormat other)
        {
            return other != null
                && TextAlignmentEncoded == other.TextAlignmentEncoded && TextWrappingEncoded == other.TextWrappingEncoded
                && IsHighlighted == other.IsHighlighted && IsEditable == other.IsEditable
                && IsBold == other.IsBold && IsItalic == other.IsItalic
                && FontSize.Equals(other.FontSize);
        }

        /// <summary>
        /// Two formats are equal when all their parts are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as DataCellFormat);
        }

        /// <summary>
        /// Hash of all the parts.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = TextAlignmentEncoded;
                hash = hash * 31 + TextWrappingEncoded;
                hash = hash * 31 + (IsHighlighted ? 1 : 0);
                hash = hash * 31 + (IsEditable ? 1 : 0);
                hash = hash * 31 + (IsBold ? 1 : 0);
                hash = hash * 31 + (IsItalic ? 1 : 0);
                hash = hash * 31 + FontSize.GetHashCode();
                return hash;
            }
        }
    }
}
