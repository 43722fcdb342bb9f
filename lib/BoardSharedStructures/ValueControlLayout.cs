using System;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a label or button that shows a value: the block giving the value and the
    /// blocks giving the text, visibility, opacity and enabled state.
    /// </summary>
    [Serializable]
    public class ValueControlLayout : Layout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public ValueControlLayout()
        {
        }

        /// <summary>
        /// Creates an empty layout on the given database.
        /// </summary>
        public ValueControlLayout(string databaseName)
            : this()
        {
            CoreLayout.DatabaseName = databaseName;
        }

        /// <summary>
        /// The block giving the value.
        /// </summary>
        public Guid ValueCubeId { get; set; }

        /// <summary>
        /// The block giving the text shown instead of the caption; empty for none.
        /// </summary>
        public Guid LayoutParameterCubeId { get; set; }

        /// <summary>
        /// The block whose value hides the control; empty for none.
        /// </summary>
        public Guid VisibilityParameterCubeId { get; set; }

        /// <summary>
        /// The block giving the opacity of the control; empty for none.
        /// </summary>
        public Guid OpacityParameterCubeId { get; set; }

        /// <summary>
        /// The block whose value disables the control; empty for none.
        /// </summary>
        public Guid EnabledParameterCubeId { get; set; }

        /// <summary>
        /// The block giving the value, or null.
        /// </summary>
        [XmlIgnore]
        public Block ValueCube
        {
            get { return CoreLayout == null ? null : CoreLayout.GetBlockByID(ValueCubeId); }
        }

        /// <summary>
        /// The block giving the text, or null.
        /// </summary>
        [XmlIgnore]
        public Block LayoutParameterCube
        {
            get { return CoreLayout == null ? null : CoreLayout.GetBlockByID(LayoutParameterCubeId); }
        }
    }
}
