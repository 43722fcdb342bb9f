using System;

namespace BoardSharedStructures
{
    public class GotoScreenDrillDownAction
    {
    }
}
