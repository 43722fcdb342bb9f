using System;

namespace BoardUILibrary
{
    public class BoolInverseConverter
    {
    }
}
