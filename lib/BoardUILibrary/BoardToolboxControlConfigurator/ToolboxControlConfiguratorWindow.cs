using System;

namespace BoardToolboxControlConfigurator
{
    public class ToolboxControlConfiguratorWindow
    {
    }
}
