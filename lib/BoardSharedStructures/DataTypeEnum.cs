/*
 * Lists the value types a cube holds. They are numbered implicitly from zero in declared order
 * (Number 0, Text 1), so inserting a member shifts every later value.
 */
using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The type of the values a cube holds.
    /// </summary>
    public enum DataTypeEnum
    {
        Number,
        Text,
        Date,
        MXC,
        Document,
        Word,
        Pdf,
        Note,
        Image,
        Binary,
        File,
        ExcelFile,
        WordFile,
        PowerPointFile,
        TextFile,
        PdfFile,
        /// <summary>
        /// Number, ProcessData and TransactionData match none of Cube's IsText, IsMXC, IsDate or
        /// IsBinary tests.
        /// </summary>
        ProcessData,
        Algorithm3,
        BinaryImageUri,
        Bitmap,
        DateTime,
        Excel,
        Gif,
        Jpeg,
        Photo,
        PowerPoint,
        Signature,
        Spreadsheet,
        TransactionData,
    }
}
