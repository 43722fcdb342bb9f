using System;

namespace ViewModelUtils
{
    public class PerformDataEntryBasedOnDXMessage
    {
    }
}
