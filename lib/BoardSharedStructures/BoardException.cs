using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// An error the server reports about a request (a refused write, a wrong layout, ...); its
    /// message is meant for the user.
    /// </summary>
    [Serializable]
    public class BoardException : Exception
    {
    }
}
