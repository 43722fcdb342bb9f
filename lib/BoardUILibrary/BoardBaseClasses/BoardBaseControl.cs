using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardBaseClasses
{
    public class BoardBaseControl : UserControl
    {
    }
}
