using System;

namespace BoardWindows.BoardProcedures
{
    public class DataViewTriggerControl
    {
    }
}
