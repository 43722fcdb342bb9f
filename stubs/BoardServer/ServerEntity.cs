// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// An entity of a database with its members.
    /// </summary>
    public class ServerEntity
    {
        private readonly List<ServerMember> m_Members = new List<ServerMember>();

        /// <summary>
        /// Creates an entity.
        /// </summary>
        public ServerEntity(int idx, string name, string description)
        {
            Idx = idx;
            Name = name;
            Description = description;
            Caching = true;
        }

        /// <summary>
        /// Gets the index of the entity in its database.
        /// </summary>
        public int Idx { get; private set; }

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description of the entity.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets or sets whether the entity is a level of the calendar (day, week, month, ...).
        /// </summary>
        public bool IsTemporal { get; set; }

        /// <summary>
        /// Gets or sets whether the client keeps the whole member list of the entity (true by
        /// default): a cached entity is paged and listed in full on the client.
        /// </summary>
        public bool Caching { get; set; }

        /// <summary>
        /// Gets the members, in the order they were added.
        /// </summary>
        public IList<ServerMember> Members
        {
            get { return m_Members.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the entities this entity rolls up to (those its members have parents in).
        /// </summary>
        public IEnumerable<int> ParentEntities
        {
            get { return m_Members.SelectMany(m => m.Parents.Keys).Distinct(); }
        }

        /// <summary>
        /// Called after a member is added, so that the database can mark its dictionary changed.
        /// </summary>
        internal Action MemberAdded { get; set; }

        /// <summary>
        /// Adds a member with the next free index (indexes start at 1).
        /// </summary>
        public ServerMember AddMember(string code, string description)
        {
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentException("A member needs a code.", "code");
            }
            if (FindMember(code) != null)
            {
                throw new InvalidOperationException(string.Format("The entity '{0}' already has a member '{1}'.", Name, code));
            }
            var member = new ServerMember(m_Members.Count == 0 ? 1 : m_Members.Max(m => m.Idx) + 1, code, description);
            m_Members.Add(member);
            MemberAdded?.Invoke();
            return member;
        }

        /// <summary>
        /// Returns the member with the given index, or null.
        /// </summary>
        public ServerMember GetMember(int idx)
        {
            return m_Members.FirstOrDefault(m => m.Idx == idx);
        }

        /// <summary>
        /// Returns the member with the given code, or null.
        /// </summary>
        public ServerMember FindMember(string code)
        {
            return m_Members.FirstOrDefault(m => m.Code == code);
        }
    }
}
