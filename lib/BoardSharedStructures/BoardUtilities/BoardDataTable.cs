using System;

namespace BoardUtilities
{
    public class BoardDataTable
    {
    }
}
