using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BoardSharedStructures;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// A grid's table in the compact form sent to web and mobile clients: every cell keeps its
    /// value and text, and refers by index to shared lists of formats, row and column attributes,
    /// colours and fonts, so that what many cells share is stored once.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class CompressedDataTable
    {
        /// <summary>
        /// Creates an empty table.
        /// </summary>
        public CompressedDataTable()
        {
            Columns = new List<string>();
            Groups = new List<string>();
            Rows = new List<DataCell[]>();
            SpreadRowAttributes = new DataCellRowAttribute[0];
            SpreadColAttributes = new DataCellColAttribute[0];
            CellFormats = new DataCellFormat[0];
            Colors = new object[0];
            FontFamilies = new string[0];
        }

        /// <summary>
        /// The column names.
        /// </summary>
        [DataMember]
        public List<string> Columns { get; set; }

        /// <summary>
        /// The names of the columns the rows are grouped by.
        /// </summary>
        [DataMember]
        public List<string> Groups { get; set; }

        /// <summary>
        /// The rows, the header row first.
        /// </summary>
        [DataMember]
        public List<DataCell[]> Rows { get; set; }

        /// <summary>
        /// The first column holding row labels.
        /// </summary>
        [DataMember]
        public int FirstLabelColumnPosition { get; set; }

        /// <summary>
        /// The row attributes the cells refer to.
        /// </summary>
        [DataMember]
        public DataCellRowAttribute[] SpreadRowAttributes { get; set; }

        /// <summary>
        /// The column attributes the cells refer to.
        /// </summary>
        [DataMember]
        public DataCellColAttribute[] SpreadColAttributes { get; set; }

        /// <summary>
        /// The cell formats the cells refer to.
        /// </summary>
        [DataMember]
        public DataCellFormat[] CellFormats { get; set; }

        /// <summary>
        /// The colours the cells refer to: a packed ARGB number for a solid colour, XAML text for
        /// any other brush, null for none.
        /// </summary>
        [DataMember]
        public object[] Colors { get; set; }

        /// <summary>
        /// The font family names the cells refer to.
        /// </summary>
        [DataMember]
        public string[] FontFamilies { get; set; }
    }
}
