using System;
using System.Runtime.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a column of a compressed table stands for; the fields of a
    /// <see cref="SpreadColAttribute"/>.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class DataCellColAttribute
    {
        /// <summary>
        /// The block of the column.
        /// </summary>
        [DataMember]
        public Guid BlockID { get; set; }

        /// <summary>
        /// Data type of the column.
        /// </summary>
        [DataMember]
        public DataCellColumnTypeEnum ColumnType { get; set; }

        /// <summary>
        /// Kind of column.
        /// </summary>
        [DataMember]
        public DataCellLTVGenum LTVGtype { get; set; }

        /// <summary>
        /// The entity of the column.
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
        /// The entity's level among the column entities.
        /// </summary>
        [DataMember]
        public int EntityOrdinalPosition { get; set; }

        /// <summary>
        /// The block's position in the data dictionary.
        /// </summary>
        [DataMember]
        public int BlockDDv { get; set; }

        /// <summary>
        /// The block's position in the layout.
        /// </summary>
        [DataMember]
        public int BlockPosition { get; set; }

        /// <summary>
        /// The column heading.
        /// </summary>
        [DataMember]
        public string ColHeading { get; set; }

        /// <summary>
        /// Column of the result values this column reads.
        /// </summary>
        [DataMember]
        public int ColInValues { get; set; }

        /// <summary>
        /// Column number in the server's spreadsheet.
        /// </summary>
        [DataMember]
        public int SpreadCol { get; set; }
    }
}
