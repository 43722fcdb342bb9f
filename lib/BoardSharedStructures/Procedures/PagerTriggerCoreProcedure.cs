using System;

namespace Procedures
{
    public class PagerTriggerCoreProcedure
    {
    }
}
