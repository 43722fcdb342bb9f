using System;

namespace BoardUtilities
{
    public interface IHasCommandBindings
    {
    }
}
