using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A request to go to a screen, optionally carrying the pages and selects of the screen it
    /// comes from.
    /// </summary>
    public class GotoScreenParameter
    {
        /// <summary>
        /// The screen to go to.
        /// </summary>
        public Guid Screen { get; set; }

        /// <summary>
        /// The pages are carried to the screen.
        /// </summary>
        public bool PropagatePagers { get; set; }

        /// <summary>
        /// The selects are carried to the screen.
        /// </summary>
        public bool PropagateSelect { get; set; }

        /// <summary>
        /// The pages carried, by database.
        /// </summary>
        public GenericSerializableHashtable<string, List<UserSelection>> Pagers { get; set; }

        /// <summary>
        /// The selects carried, by database.
        /// </summary>
        public GenericSerializableHashtable<string, List<UserSelection>> Selections { get; set; }
    }
}
