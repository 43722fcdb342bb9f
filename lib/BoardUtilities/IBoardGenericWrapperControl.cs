using System;

namespace BoardUtilities
{
    public interface IBoardGenericWrapperControl
    {
    }
}
