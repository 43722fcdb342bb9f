using System;

namespace BoardUtilities
{
    /// <summary>
    /// A cube of a database, as listed to the user.
    /// </summary>
    public interface ICube
    {
    }
}
