using System;

namespace BoardUILibrary
{
    public class ElementsControl
    {
    }
}
