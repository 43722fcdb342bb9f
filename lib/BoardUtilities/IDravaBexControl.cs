using System;

namespace BoardUtilities
{
    public interface IDravaBexControl
    {
    }
}
