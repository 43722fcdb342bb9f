using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The members of one entity chosen by the user (a select) or shown one at a time (a page).
    /// </summary>
    [Serializable]
    public class UserSelection
    {
        /// <summary>
        /// Creates an empty selection.
        /// </summary>
        public UserSelection()
        {
            ElementsList = new UserSelectionElementList();
            Mode = UserSelectionMode.Indexes;
        }

        /// <summary>
        /// The entity.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The members chosen.
        /// </summary>
        public UserSelectionElementList ElementsList { get; set; }

        /// <summary>
        /// How the members are named.
        /// </summary>
        public UserSelectionMode Mode { get; set; }

        /// <summary>
        /// For a page: the pager offers no "all members" entry, so a page with no member shows
        /// nothing.
        /// </summary>
        public bool PagerNoAll { get; set; }

        /// <summary>
        /// The entity is a time entity, so the selection is a time range.
        /// </summary>
        public bool IsTemporal { get; set; }

        /// <summary>
        /// True when the selection names at least one member.
        /// </summary>
        public bool HasElements
        {
            get { return ElementsList != null && ElementsList.Count > 0; }
        }

        /// <summary>
        /// A selection of the given members of an entity.
        /// </summary>
        public static UserSelection Create(int entityIdx, UserSelectionMode mode, List<Element> elements)
        {
            var selection = new UserSelection { EntityIdx = entityIdx, Mode = mode };
            if (elements != null)
            {
                selection.ElementsList.AddRange(elements.Where(e => e != null).Select(e => new UserSelectionElement(e)));
            }
            return selection;
        }

        /// <summary>
        /// A selection of the given member indexes of an entity.
        /// </summary>
        public static UserSelection Create(int entityIdx, IEnumerable<int> elementIdxs)
        {
            var selection = new UserSelection { EntityIdx = entityIdx };
            if (elementIdxs != null)
            {
                selection.ElementsList.AddRange(elementIdxs.Select(i => new UserSelectionElement(i)));
            }
            return selection;
        }

        /// <summary>
        /// A copy with its own list of members.
        /// </summary>
        public UserSelection Copy()
        {
            return new UserSelection
            {
                EntityIdx = EntityIdx,
                Mode = Mode,
                PagerNoAll = PagerNoAll,
                IsTemporal = IsTemporal,
                ElementsList = new UserSelectionElementList(ElementsList.Select(e => new UserSelectionElement(e.ElementIdx)))
            };
        }
    }
}
