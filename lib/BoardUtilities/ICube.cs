using System;

namespace BoardUtilities
{
    public interface ICube
    {
    }
}
