using System;

namespace BoardUILibrary
{
    /// <summary>
    /// What the data entry controls of an ATO container may do on one entity.
    /// </summary>
    [Serializable]
    public class ATOEntityConfigurationStructure
    {
        /// <summary>
        /// The index of the entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// Whether new members of the entity can be inserted.
        /// </summary>
        public bool Insert { get; set; }

        /// <summary>
        /// Whether the code of a new member is given by the server, counting up.
        /// </summary>
        public bool Incremental { get; set; }

        /// <summary>
        /// Whether the descriptions of the members can be edited.
        /// </summary>
        public bool Edit { get; set; }

        /// <summary>
        /// Whether a new member is visible to everybody at once.
        /// </summary>
        public bool DefaultVisibility { get; set; }

        /// <summary>
        /// The member proposed by default; 0 when there is none.
        /// </summary>
        public int DefaultElementIdx { get; set; }
    }
}
