using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardSharedStructures
{
    public class BlockWindow : Window
    {
    }
}
