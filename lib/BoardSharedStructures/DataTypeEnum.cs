using System;

namespace BoardSharedStructures
{
    public enum DataTypeEnum
    {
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
        ProcessData,
    }
}
