namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TreemapControl.xaml
    /// </summary>
    public sealed partial class TreemapControl 
    {
    }
}
