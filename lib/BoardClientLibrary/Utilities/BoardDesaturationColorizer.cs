using System;

namespace BoardClientLibrary.Utilities
{
    public class BoardDesaturationColorizer
    {
    }
}
