using System;

namespace BoardSharedStructures
{
    public static class LicenseUtils
    {
    }
}
