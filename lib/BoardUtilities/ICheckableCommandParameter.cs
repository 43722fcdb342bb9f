using System;

namespace BoardUtilities
{
    public interface ICheckableCommandParameter
    {
    }
}
