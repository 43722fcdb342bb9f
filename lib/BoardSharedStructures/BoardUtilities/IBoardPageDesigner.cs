using System;

namespace BoardUtilities
{
    public interface IBoardPageDesigner
    {
    }
}
