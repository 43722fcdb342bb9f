using System;

namespace BoardUILibrary
{
    public class SimpleMenuItem
    {
    }
}
