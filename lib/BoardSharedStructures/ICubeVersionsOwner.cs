using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A control whose cube versions the cube versions dialog edits.
    /// </summary>
    public interface ICubeVersionsOwner
    {
    }
}
