using System;

namespace BoardSilverlightSharedStructures
{
    public static class HtmlFromXamlConverter
    {
    }
}
