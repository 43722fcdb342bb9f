using System;

namespace BoardUtilities
{
    public interface IImageGenerator
    {
    }
}
