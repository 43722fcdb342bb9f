using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardSharedStructures
{
    /// <summary>
    /// An entity of a database (a dimension: customers, products, months, ...) with its place in
    /// the hierarchies: the entities it aggregates into and those that aggregate into it.
    /// </summary>
    [Serializable]
    public class Entity
    {
        /// <summary>
        /// Creates an enabled, normal entity.
        /// </summary>
        public Entity()
        {
            Enabled = true;
            IsNormal = true;
            IsUserVisible = true;
            CoreEntity = new CoreEntity();
            LessAggregate = new List<Entity>();
            MoreAggregate = new List<Entity>();
        }

        /// <summary>
        /// Creates an enabled entity with its index and name.
        /// </summary>
        public Entity(int idx, string name)
            : this()
        {
            Idx = idx;
            Name = name;
        }

        /// <summary>
        /// Index of the entity in its database.
        /// </summary>
        public int Idx { get; set; }

        /// <summary>
        /// Short name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Long name; the short name when none is given.
        /// </summary>
        public string Extended
        {
            get { return string.IsNullOrEmpty(_extended) ? Name : _extended; }
            set { _extended = value; }
        }
        private string _extended;

        /// <summary>
        /// Description; the long name when none is given.
        /// </summary>
        public string Description
        {
            get { return string.IsNullOrEmpty(CoreEntity.Description) ? Extended : CoreEntity.Description; }
            set { CoreEntity.Description = value; }
        }

        /// <summary>
        /// The stored definition.
        /// </summary>
        public CoreEntity CoreEntity { get; set; }

        /// <summary>
        /// The entity is in use.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// The index of the entity's first member (for the year entity, the earliest year).
        /// </summary>
        public int ElementIdxMin { get; set; }

        /// <summary>
        /// The index of the entity's last member (for the year entity, the latest year).
        /// </summary>
        public int ElementIdxMax { get; set; }

        /// <summary>
        /// A regular entity (not one of the database's internal ones).
        /// </summary>
        public bool IsNormal { get; set; }

        /// <summary>
        /// The entity is shown to users in the entity lists.
        /// </summary>
        public bool IsUserVisible { get; set; }

        /// <summary>
        /// The members are cached on the client, so selections on them are applied locally.
        /// </summary>
        public bool Caching { get; set; }

        /// <summary>
        /// The hierarchy tree the entity belongs to.
        /// </summary>
        public int Tree { get; set; }

        /// <summary>
        /// Level of the entity in its tree; 0 is the most detailed.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The entity is a time entity (day, month, year, ...).
        /// </summary>
        public bool IsTemporal { get; set; }

        /// <summary>
        /// The members have descriptions.
        /// </summary>
        public bool IsDescriptionEnabled { get; set; }

        /// <summary>
        /// The descriptions are translated.
        /// </summary>
        public bool LangOn { get; set; }

        /// <summary>
        /// The row format used by default for the entity's rows; null for none.
        /// </summary>
        public string DefaultRowFormatter { get; set; }

        /// <summary>
        /// The more detailed entities that aggregate into this one.
        /// </summary>
        public List<Entity> LessAggregate { get; set; }

        /// <summary>
        /// The less detailed entities this one aggregates into.
        /// </summary>
        public List<Entity> MoreAggregate { get; set; }

        /// <summary>
        /// The enabled entities among <see cref="MoreAggregate"/>.
        /// </summary>
        public List<Entity> MoreAggregate_EnabledOnly
        {
            get { return MoreAggregate.Where(e => e != null && e.Enabled).ToList(); }
        }

        /// <summary>
        /// The long name.
        /// </summary>
        public override string ToString()
        {
            return Extended ?? string.Empty;
        }
    }
}
