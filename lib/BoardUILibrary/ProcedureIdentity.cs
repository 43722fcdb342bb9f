using System;
using System.Security.Cryptography;
using System.Text;
using Procedures;

namespace BoardUILibrary
{
    /// <summary>
    /// The procedures of a database are known by their names. A procedure picked in a dialog gets
    /// an identity made from its database and name, so the same pick always gives the same
    /// procedure.
    /// </summary>
    public static class ProcedureIdentity
    {
        /// <summary>
        /// The procedure with the given name in the given database.
        /// </summary>
        public static CoreProcedure Create(string database, string name)
        {
            using (var md5 = MD5.Create())
            {
                var key = (database ?? string.Empty).ToUpperInvariant() + "\n" + (name ?? string.Empty).ToUpperInvariant();
                return new CoreProcedure
                {
                    ID = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(key))),
                    Description = name,
                    DefaultDatabase = database
                };
            }
        }
    }
}
