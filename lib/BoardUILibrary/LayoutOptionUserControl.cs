using System;

namespace BoardUILibrary
{
    public class LayoutOptionUserControl
    {
    }
}
