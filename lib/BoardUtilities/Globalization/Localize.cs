using System;

namespace BoardUtilities.Globalization
{
    public static class Localize
    {
    }
}
