// Stand-in for Actipro's shared WPF library: routed event data of an action that can be
// cancelled.
namespace ActiproSoftware.Windows
{
    /// <summary>
    /// Routed event data of an action that a handler can cancel.
    /// </summary>
    public class CancelRoutedEventArgs : System.Windows.RoutedEventArgs
    {
    }

    /// <summary>
    /// Handles a routed event whose action can be cancelled.
    /// </summary>
    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
}
