using System;

namespace BoardUILibrary
{
    public class ATOEntityConfiguration
    {
    }
}
