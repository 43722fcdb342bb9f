using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The security state of the client session.
    /// </summary>
    public class SecurityContext
    {
        private static readonly SecurityContext s_Current = new SecurityContext();

        private readonly List<string> m_SavedPasswords = new List<string>();

        /// <summary>
        /// Gets the security state of this client.
        /// </summary>
        public static SecurityContext Current
        {
            get { return s_Current; }
        }

        /// <summary>
        /// Gets the (encrypted) passwords of buttons and menus that the user asked to remember
        /// for this session.
        /// </summary>
        public List<string> SavedPasswords
        {
            get { return m_SavedPasswords; }
        }
    }
}
