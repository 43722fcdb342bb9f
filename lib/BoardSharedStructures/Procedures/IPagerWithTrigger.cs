using System;

namespace Procedures
{
    public interface IPagerWithTrigger
    {
    }
}
