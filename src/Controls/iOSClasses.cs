/*
 * Serializable model of a screen: its name, database, filters, controls and background, with a
 * visitor hook. GuidMetadataHashtable maps control Guids to ControlMetadata, storing each key as
 * its string form. ControlMetadata bundles a layout, a proxy core layout and configuration
 * properties for one control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class iOSScreen
    {

        [DataMember]
        [XmlAttribute]
        public string Name { get; set; }

        [DataMember]
        [XmlAttribute]
        public string Database { get; set; }

        [XmlAttribute]
        [DataMember]
        [DefaultValue(false)]
        public bool RefreshAllOnDataEntry { get; set; }

        [DataMember]
        public ClientFilters Filters { get; set; }

        private List<iOSControl> _controls;

        [DataMember]
        public List<iOSControl> Controls
        {
            // The getter never returns null: it creates an empty list on first read, and after the
            // setter assigns null the next read creates a fresh empty list.
            get { return _controls ?? (_controls = new List<iOSControl>()); }
            set { _controls = value; }
        }

        [DataMember]
        [DefaultValue((string)null)]
        public BoardBrush Background { get; set; }

        public void Dispose()
        {
            //Not implemented at the moment
        }

        /// <summary>
        /// Marked XmlIgnore because it only mirrors Name.
        /// </summary>
        [XmlIgnore]
        public string ScreenName
        {
            get { return Name; }
        }

        public void Accept(IiOSControlVisitor visitor)
        {
            // Double dispatch: the visitor's Visit overload for iOSScreen handles this screen.
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// Represents a Hashtable with the key being of type System.Guid and the value of type ControlMetadata.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class GuidMetadataHashtable : SerializableHashtable
    {
        public GuidMetadataHashtable()
        {
            // Keys are declared as string because every Guid is converted with ToString before it
            // is stored.
            typeOfKey = typeof(string);
            typeOfValue = typeof(ControlMetadata);
        }

        public virtual void Add(Guid key, ControlMetadata value)
        {
            // A duplicate key overwrites the stored value instead of throwing, which matches the
            // indexer setter.
            if (data.ContainsKey(key.ToString()))
            {
                data[key.ToString()] = value;
            }
            else
            {
                data.Add(key.ToString(), value);
            }
        }

        public bool ContainsKey(Guid key)
        {
            // Every member converts the Guid with the same parameterless ToString, so lookups
            // match the keys written by Add.
            return data.ContainsKey(key.ToString());
        }

        public ControlMetadata this[Guid key]
        {
            get { return (ControlMetadata)data[key.ToString()]; }
            set { data[key.ToString()] = value; }
        }
    }

    [Serializable]
    [DataContract(Namespace = "http://schemas.example/Schemas/")]
    public class ControlMetadata
    {
        [DataMember]
        [DefaultValue((string)null)]
        public Layout Layout { get; set; }

        [DataMember]
        [DefaultValue((string)null)]
        public CoreLayout ProxyLayout { get; set; }

        //Made it public to be able to save in TemplatesController
        [DataMember]
        [DefaultValue((string)null)]
        public ControlConfigurationProperties ConfigurationProperties { get; set; }
    }
}
