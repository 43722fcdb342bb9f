using System;

namespace BoardUtilities
{
    public interface INotAdjustAspectRatio
    {
    }
}
