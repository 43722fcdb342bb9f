using System;

namespace Procedures
{
    public static class ClientProcedureRunner
    {
    }
}
