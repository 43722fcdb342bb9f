using System;

namespace BoardBaseClasses
{
    public class BoardBindableClass
    {
    }
}
