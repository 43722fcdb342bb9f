using System;

namespace BoardSharedStructures
{
    public class DataViewTriggerControl
    {
    }
}
