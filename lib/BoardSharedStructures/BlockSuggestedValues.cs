using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The values offered when entering data in a block: the members of an entity (optionally
    /// restricted by a cube) or a fixed list of strings.
    /// </summary>
    [Serializable]
    public class BlockSuggestedValues
    {
        /// <summary>
        /// Creates an empty configuration: no values are suggested.
        /// </summary>
        public BlockSuggestedValues()
        {
            List = new StringList();
            EntityDisplayEnum = DisplayEnum.Code;
        }

        /// <summary>
        /// Where the values come from; null lets <see cref="GetSuggestedValuesType"/> work it out.
        /// </summary>
        public SuggestedValuesType? Type { get; set; }

        /// <summary>
        /// The entity whose members are suggested.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The cube that restricts the suggested members; empty for all members.
        /// </summary>
        public string BasedOnCubeName { get; set; }

        /// <summary>
        /// How a chosen member is written in the cell: code, description or both.
        /// </summary>
        public DisplayEnum EntityDisplayEnum { get; set; }

        /// <summary>
        /// The fixed list of values.
        /// </summary>
        public StringList List { get; set; }

        /// <summary>
        /// Where the values come from: the explicit type when set, otherwise a list when one is
        /// given, the cube-filtered members when a cube is named, the entity members when an entity
        /// is named, and none at all otherwise.
        /// </summary>
        public SuggestedValuesType GetSuggestedValuesType()
        {
            if (Type.HasValue)
            {
                return Type.Value;
            }
            if (List != null && List.Count > 0)
            {
                return SuggestedValuesType.List;
            }
            if (!string.IsNullOrEmpty(BasedOnCubeName))
            {
                return SuggestedValuesType.Cube;
            }
            if (EntityIdx > 0)
            {
                return SuggestedValuesType.Internal;
            }
            return SuggestedValuesType.None;
        }
    }
}
