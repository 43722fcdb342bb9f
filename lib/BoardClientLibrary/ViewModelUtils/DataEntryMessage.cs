using System;

namespace ViewModelUtils
{
    public class DataEntryMessage
    {
    }
}
