using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// What the server returns for a selection: the selections as applied and the restrictions
    /// they lead to.
    /// </summary>
    [Serializable]
    public class SelectResponse
    {
        /// <summary>
        /// Creates an empty response.
        /// </summary>
        public SelectResponse()
        {
            ClientFilters = new ClientFilters();
            ServerFilters = new ServerFilters();
        }

        /// <summary>
        /// Creates the response for the given selections and restrictions.
        /// </summary>
        public SelectResponse(ClientFilters clientFilters, ServerFilters serverFilters)
        {
            ClientFilters = clientFilters;
            ServerFilters = serverFilters;
        }

        /// <summary>
        /// The selections as the server applied them.
        /// </summary>
        public ClientFilters ClientFilters { get; set; }

        /// <summary>
        /// The members that stay active.
        /// </summary>
        public ServerFilters ServerFilters { get; set; }
    }
}
