// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// The server the client library talks to, in the same process. It holds the databases (a
    /// caller fills them, or the file named by the application setting
    /// <c>BoardServer.DataFile</c>), the folder of the capsules (setting
    /// <c>BoardServer.CapsulesPath</c>) and the licence. Requests are served one at a time.
    /// </summary>
    public sealed class InProcessServer
    {
        /// <summary>
        /// The application setting that names the data file loaded at start.
        /// </summary>
        public const string DATA_FILE_SETTING = "BoardServer.DataFile";

        /// <summary>
        /// The application setting that names the folder of the capsules.
        /// </summary>
        public const string CAPSULES_PATH_SETTING = "BoardServer.CapsulesPath";

        private static readonly object s_Lock = new object();
        private static InProcessServer s_Current;

        private readonly Dictionary<string, ServerDatabase> m_Databases = new Dictionary<string, ServerDatabase>(StringComparer.OrdinalIgnoreCase);
        private readonly ServerLicense m_License = new ServerLicense();

        private InProcessServer()
        {
        }

        /// <summary>
        /// Gets the server of this process, created (and filled from the data file setting, if
        /// any) on first use.
        /// </summary>
        public static InProcessServer Current
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_Current == null)
                    {
                        var server = new InProcessServer();
                        server.CapsulesPath = ConfigurationManager.AppSettings[CAPSULES_PATH_SETTING];
                        var dataFile = ConfigurationManager.AppSettings[DATA_FILE_SETTING];
                        if (!string.IsNullOrEmpty(dataFile))
                        {
                            ServerDataFile.Load(server, dataFile);
                        }
                        s_Current = server;
                    }
                    return s_Current;
                }
            }
        }

        /// <summary>
        /// Gets or sets the folder that holds the capsules (".cpsx" files and their folders).
        /// </summary>
        public string CapsulesPath { get; set; }

        /// <summary>
        /// Gets the licence of the server.
        /// </summary>
        public ServerLicense License
        {
            get { return m_License; }
        }

        /// <summary>
        /// Gets the names of the databases.
        /// </summary>
        public List<string> DatabaseNames
        {
            get
            {
                lock (s_Lock)
                {
                    return m_Databases.Keys.ToList();
                }
            }
        }

        /// <summary>
        /// Adds an empty database.
        /// </summary>
        public ServerDatabase AddDatabase(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A database needs a name.", "name");
            }
            lock (s_Lock)
            {
                if (m_Databases.ContainsKey(name))
                {
                    throw new InvalidOperationException(string.Format("The database '{0}' exists already.", name));
                }
                var database = new ServerDatabase(name);
                m_Databases.Add(name, database);
                return database;
            }
        }

        /// <summary>
        /// Runs a request on a database, one request at a time; an unknown database is an error.
        /// </summary>
        public T Execute<T>(string database, Func<ServerDatabase, T> request)
        {
            lock (s_Lock)
            {
                ServerDatabase db;
                if (string.IsNullOrEmpty(database) || !m_Databases.TryGetValue(database, out db))
                {
                    throw new ArgumentException(string.Format("The server has no database '{0}'.", database));
                }
                return request(db);
            }
        }

        /// <summary>
        /// Runs a request that changes a database, one request at a time.
        /// </summary>
        public void Execute(string database, Action<ServerDatabase> request)
        {
            Execute<object>(database, db =>
            {
                request(db);
                return null;
            });
        }

        /// <summary>
        /// Returns the tree of the capsule folder: its folders and ".cpsx" files. The root is not
        /// selectable when no capsule folder is set or it does not exist.
        /// </summary>
        public ServerDirectory GetCapsulesTree()
        {
            var path = CapsulesPath;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return new ServerDirectory(string.Empty, path ?? string.Empty, false, false);
            }
            return ReadDirectory(new DirectoryInfo(path));
        }

        private static ServerDirectory ReadDirectory(DirectoryInfo directory)
        {
            var result = new ServerDirectory(directory.Name, directory.FullName, false, true);
            foreach (var sub in directory.GetDirectories().OrderBy(d => d.Name))
            {
                result.SubDirectories.Add(ReadDirectory(sub));
            }
            foreach (var file in directory.GetFiles("*.cpsx").OrderBy(f => f.Name))
            {
                result.SubDirectories.Add(new ServerDirectory(file.Name, file.FullName, true, true));
            }
            return result;
        }
    }
}
