using System;

namespace Procedures
{
    public static class AutomaticProcedureGenerator
    {
    }
}
