using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BoardSharedStructures
{
    /// <summary>
    /// What a database holds: its entities, its cubes and the row formats saved for its entities.
    /// </summary>
    [Serializable]
    public class DataDictionary
    {
        /// <summary>
        /// Creates an empty dictionary.
        /// </summary>
        public DataDictionary()
        {
            Entities = new EntityCollection();
            Cubes = new List<Cube>();
            EntityRowFormats = new Dictionary<int, List<string>>();
        }

        /// <summary>
        /// Creates the empty dictionary of a database.
        /// </summary>
        public DataDictionary(string databaseName)
            : this()
        {
            DatabaseName = databaseName;
        }

        /// <summary>
        /// The database.
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// The entities, by index.
        /// </summary>
        public EntityCollection Entities { get; set; }

        /// <summary>
        /// The cubes.
        /// </summary>
        public List<Cube> Cubes { get; set; }

        /// <summary>
        /// The names of the row formats saved for each entity.
        /// </summary>
        public Dictionary<int, List<string>> EntityRowFormats { get; set; }

        /// <summary>
        /// The enabled regular entities.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities_Normal
        {
            get { return Entities.Where(e => e.IsNormal && e.Enabled).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// The enabled regular entities that users may see.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities_Normal__UserView
        {
            get { return Entities.Where(e => e.IsNormal && e.Enabled && e.IsUserVisible).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// Every regular entity, enabled or not.
        /// </summary>
        public ReadOnlyCollection<Entity> Entities_NormalAll
        {
            get { return Entities.Where(e => e.IsNormal).ToList().AsReadOnly(); }
        }

        /// <summary>
        /// The entity with the index, or null.
        /// </summary>
        public Entity GetEntity(int idx)
        {
            return Entities.Find(idx);
        }

        /// <summary>
        /// The cube with the name (case ignored), or null.
        /// </summary>
        public Cube GetCube(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            return Cubes.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The cube with the index, or null.
        /// </summary>
        public Cube GetCubeFromIdx(int idx)
        {
            return Cubes.FirstOrDefault(c => c.Idx == idx);
        }

        /// <summary>
        /// Adds an entity, replacing one with the same index.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            if (Entities.Contains(entity.Idx))
            {
                Entities.Remove(entity.Idx);
            }
            Entities.Add(entity);
        }

        /// <summary>
        /// Adds a cube, replacing one with the same index.
        /// </summary>
        public void AddCube(Cube cube)
        {
            Cubes.RemoveAll(c => c.Idx == cube.Idx);
            Cubes.Add(cube);
        }
    }
}
