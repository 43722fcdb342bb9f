/*
 * Web viewer configuration that differs from its base only in a light gray default border.
 */
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    [System.Serializable]
    public class WebViewerControlConfigurationProperties : ValueControlConfigurationProperties
    {
        protected override string GetDefaultBorder()
        {
            return Brushes.LightGray.ToString();
        }
    }
}
