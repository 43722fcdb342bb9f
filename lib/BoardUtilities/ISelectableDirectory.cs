using System;

namespace BoardUtilities
{
    public interface ISelectableDirectory
    {
    }
}
