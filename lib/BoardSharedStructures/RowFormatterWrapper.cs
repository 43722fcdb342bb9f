using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A row format offered in a list: its name, its entity and where its entity's group sits in
    /// the list.
    /// </summary>
    public class RowFormatterWrapper
    {
        /// <summary>
        /// The name of the format.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The entity the format belongs to; -1 for the "none" entry.
        /// </summary>
        public int EntityIdx { get; set; }

        /// <summary>
        /// The name of that entity, as the list's group heading.
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// The position of the entity's group in the list.
        /// </summary>
        public int GroupPosition { get; set; }

        /// <summary>
        /// The name of the format.
        /// </summary>
        public override string ToString()
        {
            return Name ?? string.Empty;
        }

        /// <summary>
        /// Two entries are equal when they name the same format of the same entity (the options
        /// panel builds its entries anew on every read, so the entry shown as chosen comes from
        /// another list).
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as RowFormatterWrapper;
            return other != null && other.EntityIdx == EntityIdx && string.Equals(other.Name, Name);
        }

        /// <summary>
        /// The hash of the entity and the name.
        /// </summary>
        public override int GetHashCode()
        {
            return EntityIdx.GetHashCode() ^ (Name ?? string.Empty).GetHashCode();
        }
    }
}
