using System;
using System.Collections.Generic;
using BoardServer;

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
    }
}
