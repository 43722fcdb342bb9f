/*
 * Wraps a list of row attributes so a chain of grouped elements can act as one group-by value.
 * Description and ToString give a readable path, Equals matches chains row by row, and the hash
 * code follows the description text.
 */
using BoardSharedStructures;
using System;
using System.Collections.Generic;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Classe aggiunta per gestire la raggruppabilità dei valori discreti
    /// E' una classe wrapper di List<SpreadRowAttribute>
    /// </summary>
    [Serializable]
    public class DEGroupByWrapper
    {
        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get
            {
                System.Text.StringBuilder retval = new System.Text.StringBuilder();

                // Walks the list backwards, so entities [A, B, C] read "C -> B -> A"; an empty
                // list gives an empty string.
                for (int i = GroupEntities.Count - 1; i >= 0; i--)
                {
                    SpreadRowAttribute ra = GroupEntities[i];

                    retval.Append(ra.ElementDescription + " -> ");
                }

                if (retval.Length > 0)
                {
                    // Drops the trailing four-character " -> " separator left by the last append.
                    retval.Remove(retval.Length - 4, 4);
                }

                return retval.ToString();
            }
        }

        /// <summary>
        /// GroupEntities
        /// </summary>
        public List<SpreadRowAttribute> GroupEntities = new List<SpreadRowAttribute>();

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object</param>
        /// <returns>Bool</returns>
        public override bool Equals(object obj)
        {
            DEGroupByWrapper dgbw = obj as DEGroupByWrapper;

            // Two wrappers are equal only with the same count and the same SpreadRow at each
            // position; descriptions play no part here.
            if (dgbw != null && GroupEntities.Count == dgbw.GroupEntities.Count)
            {
                for (int i = 0; i < GroupEntities.Count; i++)
                {
                    if (GroupEntities[i].SpreadRow != dgbw.GroupEntities[i].SpreadRow)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>Int</returns>
        public override int GetHashCode()
        {
            // Recomputed on each call from the current list, so the hash follows the element
            // descriptions.
            return Description.GetHashCode();
        }
    }
}
