using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardUtilities
{
    public class BoardRibbonConfigurationControl : UserControl
    {
    }
}
