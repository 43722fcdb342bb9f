using System;

namespace BoardSelectionConfigurator
{
    public class SelectionConfigurationWindow
    {
    }
}
