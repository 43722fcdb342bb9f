/*
 * Holds one pooled screen along with a flag and a table of per-control metadata keyed by control
 * Guid. Callers fetch or create entries through GetControlMetadata, or take a copy through
 * GetThreadSafeControlsMetadata. For data-contract serialization, the table travels as a XAML
 * string through SerializedControlMetadata.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Markup;
using System.Xml.Serialization;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://dashboard-schemas.example/Schemas/")]
    public class iOSScreenItem : IScreenPoolItem
    {
        private GuidMetadataHashtable _controlsMetadata;

        [DataMember]
        [XmlAttribute]
        public iOSScreen Screen { get; set; }

        [DataMember]
        [XmlAttribute]
        public bool CanExecuteLayoutOnService { get; set; }

        /// <summary>
        /// Creates and stores an empty ControlMetadata the first time an id is requested, so the
        /// lookup never misses and the table gains an entry for each new id.
        /// </summary>
        public ControlMetadata GetControlMetadata(Guid id)
        {
            if (!ControlsMetadata.ContainsKey(id))
                ControlsMetadata.Add(id, new ControlMetadata());

            return ControlsMetadata[id];
        }

        public GuidMetadataHashtable GetThreadSafeControlsMetadata()
        {
            return Cloner.Clone(ControlsMetadata);
        }

        private GuidMetadataHashtable ControlsMetadata
        {
            // Created on first access, so readers never see a null table, even after the setter
            // has stored null.
            get { return _controlsMetadata ?? (_controlsMetadata = new GuidMetadataHashtable()); }
            set { _controlsMetadata = value; }
        }

        [DataMember]
        [Obsolete("Do NOT use, use the provided methods instead (this properties serves only for serialization between proxy and worker)", true)]
        public string SerializedControlMetadata
        {
            get
            {
                var guidString = XamlWriter.Save(ControlsMetadata);

                return guidString;
            }
            set
            {
                // If the parsed XAML is not a GuidMetadataHashtable, the as cast stores null, and
                // the next read starts a fresh empty table.
                ControlsMetadata = XamlReader.Parse(value) as GuidMetadataHashtable;
            }
        }

        #region IScreenPoolItem Members

        public void Dispose()
        {
        }

        public string ScreenName
        {
            get { return Screen.Name; }
        }

        #endregion
    }
    
}
