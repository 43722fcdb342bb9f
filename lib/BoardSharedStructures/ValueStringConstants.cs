using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Fixed strings shared by the client and the server.
    /// </summary>
    public static class ValueStringConstants
    {
        /// <summary>
        /// The XML namespace of the data contracts exchanged with the web clients.
        /// </summary>
        public const string DataContractNameSpace = "http://schemas.example/Schemas/";
    }
}
