using System;

namespace Procedures
{
    public class CoreProcedure
    {
    }
}
