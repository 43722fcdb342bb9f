using System;
using BoardSharedStructures.Security;

namespace BoardSharedStructures
{
    /// <summary>
    /// What the user's security profile allows on a database.
    /// </summary>
    [Serializable]
    public class DbSecuritySettings
    {
        /// <summary>
        /// Creates settings with no access.
        /// </summary>
        public DbSecuritySettings()
        {
            DbAccessMode = DatabaseAccessMode.None;
        }

        /// <summary>
        /// Creates settings with the given access.
        /// </summary>
        public DbSecuritySettings(DatabaseAccessMode accessMode)
        {
            DbAccessMode = accessMode;
        }

        /// <summary>
        /// How the database may be used.
        /// </summary>
        public DatabaseAccessMode DbAccessMode { get; set; }
    }
}
