using System;
using System.Collections.Generic;
using BoardServer;
using BoardSharedStructures;

namespace BoardServerInterface
{
    public static class BoardServerInterface
    {
        /// <summary>
        /// The names of the procedures of a database.
        /// </summary>
        public static List<string> GetDatabaseProcedures(string database)
        {
            return InProcessServer.Current.Execute(database, db => new List<string>(db.Procedures));
        }

        /// <summary>
        /// Runs a procedure of a database on the given selection. The in-process server keeps its
        /// procedures by name only and has no steps to carry out: running one checks that the
        /// database holds it, and an unknown procedure is an error.
        /// </summary>
        public static void RunProcedure(string database, string procedureName, ClientFilters filters)
        {
            InProcessServer.Current.Execute(database, db =>
            {
                if (!db.Procedures.Contains(procedureName))
                    throw new ArgumentException(string.Format("The database '{0}' has no procedure '{1}'.", database, procedureName));
            });
        }
    }
}
