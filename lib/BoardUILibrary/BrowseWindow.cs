using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    public class BrowseWindow : Window
    {
    }
}
