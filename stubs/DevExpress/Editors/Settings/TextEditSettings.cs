// Stand-in for DevExpress's WPF grid: the settings of a column's text editor.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>
    /// How the text editor a column opens behaves.
    /// </summary>
    public class TextEditSettings
    {
        /// <summary>
        /// Makes settings for an editor that keeps text on one line.
        /// </summary>
        public TextEditSettings()
        {
            TextWrapping = TextWrapping.NoWrap;
        }

        /// <summary>
        /// Whether the editor wraps long text onto more lines.
        /// </summary>
        public TextWrapping TextWrapping { get; set; }
    }
}
