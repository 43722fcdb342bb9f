using System;

namespace BoardSharedStructures
{
    public class ConfigureInsertNewRowControl
    {
    }
}
