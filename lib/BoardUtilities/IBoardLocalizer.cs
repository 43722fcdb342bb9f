using System;

namespace BoardUtilities
{
    public interface IBoardLocalizer
    {
    }
}
