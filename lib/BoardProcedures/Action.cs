using System;

namespace BoardProcedures
{
    public class Action
    {
    }
}
