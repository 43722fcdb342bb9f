using System;

namespace BoardUILibrary
{
    public static class BackgroundTabs
    {
    }
}
