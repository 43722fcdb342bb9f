using System;

namespace BoardUtilities
{
    public interface IUndoRedo
    {
    }
}
