/*
 * User control that shows a text message. Message is a dependency property, so it can be bound,
 * and its layout comes from the XAML loaded by InitializeComponent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BoardClientLibrary;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public partial class ChartMessagePanel : BoardBindableUserControl
    {
        public static DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(String),typeof(ChartMessagePanel));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }


        
        public ChartMessagePanel()
        {
            InitializeComponent();
        }

    }
}
