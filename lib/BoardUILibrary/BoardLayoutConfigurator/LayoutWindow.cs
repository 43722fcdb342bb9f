using System;

namespace BoardLayoutConfigurator
{
    public class LayoutWindow
    {
    }
}
