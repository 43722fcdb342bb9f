using System;

namespace BoardUtilities
{
    public interface IBoardDataTable
    {
    }
}
