using System;

namespace BoardUtilities
{
    public class WatermarkVisibilityConverter
    {
    }
}
