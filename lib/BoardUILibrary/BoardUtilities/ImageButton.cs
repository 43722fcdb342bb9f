using System.Windows.Controls;

namespace BoardUtilities
{
    /// <summary>
    /// A button whose content is an image; what it stands for (a position, an option) is kept in
    /// its tag.
    /// </summary>
    public class ImageButton : Button
    {
    }
}
