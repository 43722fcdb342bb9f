using System;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// A block showing the values of an infocube.
    /// </summary>
    [Serializable]
    public class InfocubeBlock : Block
    {
        [NonSerialized]
        private Cube _cube;

        /// <summary>
        /// Creates an infocube block with a new identifier.
        /// </summary>
        public InfocubeBlock()
        {
        }

        /// <summary>
        /// Creates a block on the named cube.
        /// </summary>
        public InfocubeBlock(string databaseName, string cubeName)
        {
            DatabaseName = databaseName;
            CubeName = cubeName;
        }

        /// <summary>
        /// Always <see cref="BlockTypeEnum.INFOCUBE"/>.
        /// </summary>
        public override BlockTypeEnum BlockType
        {
            get { return BlockTypeEnum.INFOCUBE; }
        }

        /// <summary>
        /// The name of the cube.
        /// </summary>
        public string CubeName { get; set; }

        /// <summary>
        /// The cube, as set directly or as found by name in the bound data dictionary; null when
        /// neither gives one.
        /// </summary>
        [XmlIgnore]
        public Cube Cube
        {
            get
            {
                if (_cube == null && DataDictionary != null && !string.IsNullOrEmpty(CubeName))
                {
                    _cube = DataDictionary.GetCube(CubeName);
                }
                return _cube;
            }
            set
            {
                _cube = value;
                if (value != null)
                {
                    CubeName = value.Name;
                }
            }
        }

        /// <summary>
        /// Binds the block to a data dictionary; the cube is then looked up again by name.
        /// </summary>
        public override void SetDataDictionary(DataDictionary dataDictionary)
        {
            base.SetDataDictionary(dataDictionary);
            if (dataDictionary != null)
            {
                _cube = null;
            }
        }

        /// <summary>
        /// The cube name.
        /// </summary>
        protected override string DefaultLabel
        {
            get { return CubeName ?? base.DefaultLabel; }
        }
    }
}
