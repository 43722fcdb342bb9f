using System;

namespace BoardClientLibrary
{
    public static class LayoutUtilities
    {
    }
}
