using System;

namespace BoardSharedStructures
{
    public class ProcedureDrillDownAction
    {
    }
}
