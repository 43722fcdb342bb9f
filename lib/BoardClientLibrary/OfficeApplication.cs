using System;

namespace BoardClientLibrary
{
    /// <summary>
    /// The office programs the client can open files with.
    /// </summary>
    public enum OfficeApplication
    {
        Excel,
    }
}
