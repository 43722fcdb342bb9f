/*
 * Lists the map sources a map control can use, each with a Description display name.
 */
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    public enum MapProviderEnum
    {
        [Description("UriImageProvider")]
        IMAGE_PROVIDER,
        [Description("Bing")]
        BING_PROVIDER,
        [Description("OpenStreetMap")]
        OPENSTREETMAP_PROVIDER
    }
}
