using System;

namespace BoardClientLibrary
{
    public static class CutIronUtils
    {
    }
}
