using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace BoardBaseClasses
{
    /// <summary>
    /// The row chosen in a master control of a screen: the entity members it stands for, which
    /// the slave controls of the screen add to their layouts.
    /// </summary>
    [Serializable]
    public class MasterSelection
    {
        /// <summary>
        /// Creates an empty selection.
        /// </summary>
        public MasterSelection()
        {
            EntitiesByPage = new List<LayoutEntityByPage>();
        }

        /// <summary>
        /// Creates the selection a master control has made.
        /// </summary>
        /// <param name="entitiesByPage">The member picked in each entity.</param>
        /// <param name="database">The database of the master control's layout.</param>
        /// <param name="masterControlId">The id of the master control.</param>
        public MasterSelection(List<LayoutEntityByPage> entitiesByPage, string database, Guid masterControlId)
        {
            EntitiesByPage = entitiesByPage ?? new List<LayoutEntityByPage>();
            Database = database;
            MasterControlID = masterControlId;
        }

        /// <summary>
        /// The control the selection comes from.
        /// </summary>
        public Guid MasterControlID { get; set; }

        /// <summary>
        /// The database of the master control's layout.
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// The members of the selected row, one per entity.
        /// </summary>
        public List<LayoutEntityByPage> EntitiesByPage { get; set; }
    }
}
