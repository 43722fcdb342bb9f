using System;

namespace BoardUILibrary
{
    public class ATOEntityConfigurationStructure
    {
    }
}
