using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardSharedStructures
{
    public class HeatMapRowLabelsControl : UserControl
    {
    }
}
