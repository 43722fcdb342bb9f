using System;

namespace BoardClientLibrary
{
    public class CutIronLogicalOperator
    {
    }
}
