// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;

namespace BoardServer
{
    /// <summary>
    /// A member of an entity (for example the month "2024-01" of the entity Month).
    /// </summary>
    public class ServerMember
    {
        private readonly Dictionary<int, int> m_Parents = new Dictionary<int, int>();

        /// <summary>
        /// Creates a member.
        /// </summary>
        public ServerMember(int idx, string code, string description)
        {
            Idx = idx;
            Code = code;
            Description = description;
        }

        /// <summary>
        /// Gets the index of the member in its entity.
        /// </summary>
        public int Idx { get; private set; }

        /// <summary>
        /// Gets the code of the member.
        /// </summary>
        public string Code { get; private set; }

        /// <summary>
        /// Gets or sets the description of the member.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the parent member of this member in each more aggregate entity (entity index to
        /// member index).
        /// </summary>
        public IDictionary<int, int> Parents
        {
            get { return m_Parents; }
        }
    }
}
