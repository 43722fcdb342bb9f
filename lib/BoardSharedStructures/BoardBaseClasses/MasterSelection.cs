using System;

namespace BoardBaseClasses
{
    public class MasterSelection
    {
    }
}
