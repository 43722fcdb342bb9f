using System;

namespace LayoutAnalysis
{
    public static class LayoutAnalysis
    {
    }
}
