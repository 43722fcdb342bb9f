using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cube of a database: a measure stored by the entities of its structure.
    /// </summary>
    [Serializable]
    public class Cube : ICube
    {
        /// <summary>
        /// Creates an empty numeric cube.
        /// </summary>
        public Cube()
        {
            DataType = DataTypeEnum.Number;
            Structure = new IntList();
        }

        /// <summary>
        /// Creates a cube with its index, name and type.
        /// </summary>
        public Cube(int idx, string name, DataTypeEnum dataType)
            : this()
        {
            Idx = idx;
            Name = name;
            DataType = dataType;
        }

        /// <summary>
        /// Index of the cube in its database.
        /// </summary>
        public int Idx { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Long name; the name when none is given.
        /// </summary>
        public string Extended
        {
            get { return string.IsNullOrEmpty(_extended) ? Name : _extended; }
            set { _extended = value; }
        }
        private string _extended;

        /// <summary>
        /// The kind of value the cube holds.
        /// </summary>
        public DataTypeEnum DataType { get; set; }

        /// <summary>
        /// The file extension of the documents a binary cube holds (".pdf", ".docx", ...).
        /// </summary>
        public string BLOBExtension { get; set; }

        /// <summary>
        /// How the cube stores its cells.
        /// </summary>
        public BigDataMode BigDataMode { get; set; }

        /// <summary>
        /// The restriction the security profile puts on the cube.
        /// </summary>
        public CubeAccessMode CubeAccessMode { get; set; }

        /// <summary>
        /// The entities the cube is stored by.
        /// </summary>
        public IntList Structure { get; set; }

        /// <summary>
        /// The indexes of the entities the cube is split by, in the order of its structure.
        /// </summary>
        public List<int> GetCubeEntityIdxs()
        {
            return Structure == null ? new List<int>() : Structure.Distinct().ToList();
        }

        /// <summary>
        /// The group the cube is listed under in cube pickers.
        /// </summary>
        public string AssignedGroup { get; set; }

        /// <summary>
        /// The position of the cube in its group.
        /// </summary>
        public int AssignedPosition { get; set; }

        /// <summary>
        /// A text cube.
        /// </summary>
        public bool IsText()
        {
            return DataType == DataTypeEnum.Text;
        }

        /// <summary>
        /// A multiple-choice cube (its value is a member of an entity).
        /// </summary>
        public bool IsMXC()
        {
            return DataType == DataTypeEnum.MXC;
        }

        /// <summary>
        /// A date cube.
        /// </summary>
        public bool IsDate()
        {
            return DataType == DataTypeEnum.Date || DataType == DataTypeEnum.DateTime;
        }

        /// <summary>
        /// A cube holding documents or images.
        /// </summary>
        public bool IsBinary()
        {
            switch (DataType)
            {
                case DataTypeEnum.Document:
                case DataTypeEnum.Word:
                case DataTypeEnum.Pdf:
                case DataTypeEnum.Note:
                case DataTypeEnum.Image:
                case DataTypeEnum.Binary:
                case DataTypeEnum.File:
                case DataTypeEnum.ExcelFile:
                case DataTypeEnum.WordFile:
                case DataTypeEnum.PowerPointFile:
                case DataTypeEnum.TextFile:
                case DataTypeEnum.PdfFile:
                case DataTypeEnum.Algorithm3:
                case DataTypeEnum.BinaryImageUri:
                case DataTypeEnum.Bitmap:
                case DataTypeEnum.Excel:
                case DataTypeEnum.Gif:
                case DataTypeEnum.Jpeg:
                case DataTypeEnum.Photo:
                case DataTypeEnum.PowerPoint:
                case DataTypeEnum.Signature:
                case DataTypeEnum.Spreadsheet:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The long name.
        /// </summary>
        public override string ToString()
        {
            return Extended ?? string.Empty;
        }
    }
}
