using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A row format chosen for a layout: the entity it belongs to and its name.
    /// </summary>
    [Serializable]
    public class SelectedRowFormatter
    {
        /// <summary>
        /// Creates an empty choice.
        /// </summary>
        public SelectedRowFormatter()
        {
        }

        /// <summary>
        /// Creates the choice of a named format of an entity.
        /// </summary>
        public SelectedRowFormatter(int entityIdx, string name)
        {
            EntityIdx = entityIdx;
            Name = name;
        }

        /// <summary>
        /// The entity the format belongs to.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The name of the format.
        /// </summary>
        public string Name { get; set; }
    }
}
