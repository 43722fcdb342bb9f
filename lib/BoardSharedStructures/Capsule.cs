using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A capsule: the file holding screens, masks, media and the site map of an application.
    /// </summary>
    public class Capsule
    {
        /// <summary>
        /// Creates an empty capsule.
        /// </summary>
        public Capsule()
        {
            ScreenList = new GuidStringHashtable();
            ScreenTemplateList = new GuidStringHashtable();
            Screens = new Dictionary<Guid, Screen>();
            Templates = new Dictionary<Guid, Screen>();
            MediaMetaData = new GenericSerializableHashtable<Guid, MediaFileMetaData>();
            SiteMapDefinition = new SiteMapDefinition();
            ScreenTilesConfiguration = new ScreenTilesConfiguration();
            SlidingPanelSettings = new SlidingPanelSettings();
        }

        /// <summary>
        /// The name of the capsule.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The path of the capsule on the server.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The capsule is made for mobile devices (its screens are shown as tiles).
        /// </summary>
        public bool IsMobile { get; set; }

        /// <summary>
        /// The background of the tiles that have none of their own, as a colour text.
        /// </summary>
        public string DefaultTileBackground { get; set; }

        /// <summary>
        /// The names of the screens, by identifier.
        /// </summary>
        public GuidStringHashtable ScreenList { get; set; }

        /// <summary>
        /// The names of the masks, by identifier.
        /// </summary>
        public GuidStringHashtable ScreenTemplateList { get; set; }

        /// <summary>
        /// The screens loaded, by identifier.
        /// </summary>
        public Dictionary<Guid, Screen> Screens { get; private set; }

        /// <summary>
        /// The masks opened, by identifier.
        /// </summary>
        public Dictionary<Guid, Screen> Templates { get; private set; }

        /// <summary>
        /// The media files of the capsule, by identifier.
        /// </summary>
        public GenericSerializableHashtable<Guid, MediaFileMetaData> MediaMetaData { get; set; }

        /// <summary>
        /// The menu of the capsule's screens.
        /// </summary>
        public SiteMapDefinition SiteMapDefinition { get; set; }

        /// <summary>
        /// The tiles of the screens, for mobile capsules.
        /// </summary>
        public ScreenTilesConfiguration ScreenTilesConfiguration { get; set; }

        /// <summary>
        /// Which tabs the sliding panel shows.
        /// </summary>
        public SlidingPanelSettings SlidingPanelSettings { get; set; }

        /// <summary>
        /// Closes an opened mask: it is no longer among the opened templates and lets go of its
        /// designer.
        /// </summary>
        public void RemoveTemplateFromOpenedTemplates(Screen template)
        {
            if (template == null)
            {
                return;
            }
            Screen opened;
            if (Templates.TryGetValue(template.Guid, out opened))
            {
                Templates.Remove(template.Guid);
                if (!ReferenceEquals(opened, template))
                {
                    opened.Dispose();
                }
            }
            template.Dispose();
        }
    }
}
