using System;

namespace Procedures
{
    public class OnOpenCoreProcedure
    {
    }
}
