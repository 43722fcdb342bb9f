using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a row of a compressed table stands for; the fields of a <see cref="SpreadRowAttribute"/>.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class DataCellRowAttribute
    {
        /// <summary>
        /// Kind of row.
        /// </summary>
        [DataMember]
        public DataCellLTVGenum LTVGtype { get; set; }

        /// <summary>
        /// The entity of the row's deepest level.
        /// </summary>
        [DataMember]
        public int EntityIdx { get; set; }

        /// <summary>
        /// The element of that entity.
        /// </summary>
        [DataMember]
        public int ElementIdx { get; set; }

        /// <summary>
        /// The element's description.
        /// </summary>
        [DataMember]
        public string ElementDescription { get; set; }

        /// <summary>
        /// The entity's position in the data dictionary.
        /// </summary>
        [DataMember]
        public int EntityDDe { get; set; }

        /// <summary>
        /// The entity's level among the row entities, from the outermost.
        /// </summary>
        [DataMember]
        public int EntityOrdinalPosition { get; set; }

        /// <summary>
        /// The entity's level among the row entities, from the innermost.
        /// </summary>
        [DataMember]
        public int EntityOrdinalPositionReverse { get; set; }

        /// <summary>
        /// Counts the group breaks before this row.
        /// </summary>
        [DataMember]
        public int BreakRowCounter { get; set; }

        /// <summary>
        /// Row number in the server's spreadsheet.
        /// </summary>
        [DataMember]
        public int SpreadRow { get; set; }

        /// <summary>
        /// Row of the result values this row reads.
        /// </summary>
        [DataMember]
        public int RowInValues { get; set; }

        /// <summary>
        /// Row of the server's raw values this row reads.
        /// </summary>
        [DataMember]
        public int RowInValuesROW { get; set; }

        /// <summary>
        /// The row passed the layout's row filters.
        /// </summary>
        [DataMember]
        public bool RowOk { get; set; }

        /// <summary>
        /// The row this one refers to.
        /// </summary>
        [DataMember]
        public int RowReference { get; set; }
    }
}
