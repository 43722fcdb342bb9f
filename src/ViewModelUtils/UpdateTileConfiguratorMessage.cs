using System;
using BoardBaseClasses;
using GalaSoft.MvvmLight.Messaging;

namespace ViewModelUtils
{
    /// <summary>
    /// this message will pop up on serialize only when we want to create a configurator and put it on the tile btn.
    /// </summary>
   public class UpdateTileConfiguratorMessage : Message
    {
        public Guid ScreenId { get; private set; }

        public string ScreenName { get; private set; }

        public string Database { get; private set; }

        public UpdateTileConfiguratorMessage(Guid screenId, string screenName, string database)
        {
            ScreenId = screenId;
            ScreenName = screenName;
            Database = database;
        }
    }
}
