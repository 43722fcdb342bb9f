/*
 * Puts keyboard focus into the search text box each time the control becomes visible. The call is
 * queued at ContextIdle priority so it runs after pending rendering and background work, not
 * inside the visibility change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BoardToolbox.BoardToolboxControls.DXGridControl
{
    /// <summary>
    /// Interaction logic for DXDataViewSearchBox.xaml
    /// </summary>
    public partial class DXDataViewSearchBox : UserControl
    {
        public DXDataViewSearchBox()
        {
            InitializeComponent();
            IsVisibleChanged += DXDataViewSearchBox_IsVisibleChanged;
        }

        private void DXDataViewSearchBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(IsVisible) Dispatcher.BeginInvoke(new Action(() => _searchTextBox.FocusTextBox()), DispatcherPriority.ContextIdle);
        }
    }
}
