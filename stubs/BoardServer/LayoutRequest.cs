// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;

namespace BoardServer
{
    /// <summary>
    /// A layout to run: the entities by row and by column, one cube per block (null for a block
    /// that reads no cube), and the selection.
    /// </summary>
    public class LayoutRequest
    {
        /// <summary>
        /// Creates an empty request on a database.
        /// </summary>
        public LayoutRequest(string database)
        {
            Database = database;
            RowEntities = new List<int>();
            ColumnEntities = new List<int>();
            Blocks = new List<string>();
            Selection = new ServerSelection();
        }

        /// <summary>
        /// Gets the database the layout runs on.
        /// </summary>
        public string Database { get; private set; }

        /// <summary>
        /// Gets the entities by row, outermost first.
        /// </summary>
        public List<int> RowEntities { get; private set; }

        /// <summary>
        /// Gets the entities by column, outermost first.
        /// </summary>
        public List<int> ColumnEntities { get; private set; }

        /// <summary>
        /// Gets the cube name of each block, in block order.
        /// </summary>
        public List<string> Blocks { get; private set; }

        /// <summary>
        /// Gets or sets the selection the layout runs under.
        /// </summary>
        public ServerSelection Selection { get; set; }

        /// <summary>
        /// Gets or sets the simulation the layout reads (the screen whose simulated data entry it
        /// shows), or <see cref="Guid.Empty"/> for the stored data.
        /// </summary>
        public Guid Simulation { get; set; }

        /// <summary>
        /// Gets or sets whether rows with no value in any block are left out.
        /// </summary>
        public bool SuppressEmptyRows { get; set; }

        /// <summary>
        /// Gets or sets whether columns with no value in any block are left out.
        /// </summary>
        public bool SuppressEmptyColumns { get; set; }
    }
}
