using System;

namespace BoardSharedStructures
{
    public class SilverlightServerSettings
    {
    }
}
