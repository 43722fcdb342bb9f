using System;

namespace BoardSharedStructures
{
    public interface ICubeVersionsOwner
    {
    }
}
