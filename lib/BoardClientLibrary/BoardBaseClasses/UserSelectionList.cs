using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace BoardBaseClasses
{
    /// <summary>
    /// The selections a search returns, one per entity.
    /// </summary>
    public class UserSelectionList
    {
        private readonly List<UserSelection> m_Items = new List<UserSelection>();

        /// <summary>
        /// Gets the selections.
        /// </summary>
        public List<UserSelection> Items
        {
            get { return m_Items; }
        }
    }
}
