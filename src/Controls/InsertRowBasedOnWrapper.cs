/*
 * Binds one entity of a data dictionary to the cube an inserted row is "based on". It does this
 * through a shared IntStringHashtable that maps entity index to cube name. Cube reads that entry
 * and resolves it to a cube object through the stored dictionary. Setting Cube writes or removes
 * the entry and raises change notifications. CubesSource builds a grouped, sorted view of the
 * cubes related to the entity for a picker.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public class InsertRowBasedOnWrapper : INotifyPropertyChanged
    {
        #region Constructors
        public InsertRowBasedOnWrapper(DataDictionary dd, string DBname, IntStringHashtable originalHashtable, int entityIdx)
        {
            m_DD = dd;
            m_DBName = DBname;
            m_OriginalHashtable = originalHashtable;
            m_EntityIdx = entityIdx;
        }
        #endregion

        #region Public Data Members

        public string EntityName
        {
            get { return m_DD.Entities[m_EntityIdx].Extended; }
        }
        /// <summary>
        /// Derived from Cube, so the Cube setter must also raise a notification for this name or
        /// bindings to it go stale.
        /// </summary>
        public bool IsBasedOnEnabled { get { return Cube != null; } }

        public Cube Cube
        {
            get
            {
                // No entry for the entity means no based-on cube, and the result is null.
                if (m_OriginalHashtable.ContainsKey(m_EntityIdx))
                {
                    return m_DD.GetCube(m_OriginalHashtable[m_EntityIdx]);
                }
                return null;
            }
            set
            {
                // A non-null cube stores or replaces its name under the entity index, so each
                // entity has at most one entry.
                if (value != null)
                {
                    if (m_OriginalHashtable.ContainsKey(m_EntityIdx))
                    {
                        m_OriginalHashtable[m_EntityIdx] = value.Name;
                    }
                    else
                    {
                        m_OriginalHashtable.Add(m_EntityIdx,value.Name);
                    }
                }
                else
                {
                    // Assigning null clears the entity's entry, which later makes Cube return null
                    // and IsBasedOnEnabled false.
                    if (m_OriginalHashtable.ContainsKey(m_EntityIdx))
                    {
                        m_OriginalHashtable.Remove(m_EntityIdx);
                    }
                }
                NotifyPropertyChanged("Cube");
                NotifyPropertyChanged("IsBasedOnEnabled");
                
            }
        }

        public ICollectionView CubesSource {
            get
            {
                // The dictionary is looked up again by database name from the current context
                // here, not taken from m_DD.
                DataDictionary dd = BoardContext.Current.GetDataDictionary(m_DBName);
                List<ICube> relatedCubes =
                    IDataDictionaryUtils.GetRelatedCubes(dd.Entities[m_EntityIdx], dd);
                // The list is new on every read, so the default view is new too, and the group and
                // sort descriptions below are added once per view instead of piling up.
                ICollectionView collectionView = CollectionViewSource.GetDefaultView(relatedCubes);
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription("AssignedGroup"));
                collectionView.SortDescriptions.Add(new SortDescription("AssignedPosition",ListSortDirection.Ascending));
                return collectionView;
            }
        } 
        #endregion

        #region Private Members/Controlls
        private readonly IntStringHashtable m_OriginalHashtable;
        private readonly int m_EntityIdx;
        private readonly DataDictionary m_DD;
        private readonly string m_DBName;
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region [Comment] Custom Events

        /// <summary>
        /// The null check lets notifications fire safely when nothing is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}
