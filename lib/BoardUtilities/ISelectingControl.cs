using System;

namespace BoardUtilities
{
    public interface ISelectingControl
    {
    }
}
