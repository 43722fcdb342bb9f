using System;

namespace BoardSharedStructures
{
    public class AnimationSettings
    {
    }
}
