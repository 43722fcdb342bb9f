using System;
using System.Windows;
using System.Windows.Controls;

namespace BoardClientLibrary
{
    public class DeleteButton : Button
    {
    }
}
