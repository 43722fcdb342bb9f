// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// The selection a request runs under: for each selected entity, the members that are kept.
    /// An entity that is not named keeps all its members.
    /// </summary>
    public class ServerSelection
    {
        private readonly Dictionary<int, HashSet<int>> m_Members = new Dictionary<int, HashSet<int>>();

        /// <summary>
        /// Gets the selected entities.
        /// </summary>
        public IEnumerable<int> Entities
        {
            get { return m_Members.Keys; }
        }

        /// <summary>
        /// Keeps only the given members of an entity; a second call on the same entity narrows
        /// the first.
        /// </summary>
        public void Select(int entityIdx, IEnumerable<int> memberIdx)
        {
            HashSet<int> current;
            var members = new HashSet<int>(memberIdx);
            if (m_Members.TryGetValue(entityIdx, out current))
            {
                current.IntersectWith(members);
            }
            else
            {
                m_Members.Add(entityIdx, members);
            }
        }

        /// <summary>
        /// Returns the members kept for an entity, or null when the entity is not selected.
        /// </summary>
        public ICollection<int> GetSelected(int entityIdx)
        {
            HashSet<int> members;
            return m_Members.TryGetValue(entityIdx, out members) ? members : null;
        }

        /// <summary>
        /// Returns a copy of this selection.
        /// </summary>
        public ServerSelection Clone()
        {
            var copy = new ServerSelection();
            foreach (var pair in m_Members)
            {
                copy.Select(pair.Key, pair.Value);
            }
            return copy;
        }
    }
}
