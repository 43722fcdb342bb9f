using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The settings of a <see cref="SelectOverviewControl"/>: the database and the entity whose
    /// selected members it shows.
    /// </summary>
    [Serializable]
    public class SelectOverviewConfigurationProperties : ControlConfigurationProperties
    {
        private string m_SelectedDatabase;
        private int m_SelectedEntityIdx = -1;
        private Entity m_SelectedEntity;

        /// <summary>
        /// The database shown.
        /// </summary>
        public string SelectedDatabase
        {
            get { return m_SelectedDatabase; }
            set
            {
                m_SelectedDatabase = value;
                NotifyPropertyChanged("SelectedDatabase");
            }
        }

        /// <summary>
        /// The index of the entity shown; -1 for none.
        /// </summary>
        public int SelectedEntityIdx
        {
            get { return m_SelectedEntityIdx; }
            set
            {
                m_SelectedEntityIdx = value;
                if (m_SelectedEntity != null && m_SelectedEntity.Idx != value)
                    m_SelectedEntity = null;
                NotifyPropertyChanged("SelectedEntityIdx");
            }
        }

        /// <summary>
        /// The entity shown; null for none. Setting it sets <see cref="SelectedEntityIdx"/> too.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Entity SelectedEntity
        {
            get { return m_SelectedEntity; }
            set
            {
                m_SelectedEntity = value;
                m_SelectedEntityIdx = value == null ? -1 : value.Idx;
                NotifyPropertyChanged("SelectedEntity");
                NotifyPropertyChanged("SelectedEntityIdx");
            }
        }
    }
}
