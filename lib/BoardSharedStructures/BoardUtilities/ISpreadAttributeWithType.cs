using System;

namespace BoardUtilities
{
    public interface ISpreadAttributeWithType
    {
    }
}
