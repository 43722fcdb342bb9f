using System;

namespace BoardUtilities
{
    public class InternalLegendPositionVisibilityConverter
    {
    }
}
