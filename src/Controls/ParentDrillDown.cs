/*
 * Holds one step of a drill-down history: its plain and rich title, level number, the entity it
 * drills by and the page entities that came before it. Apart from ContainingWindow, values are set
 * only in the constructor and in Dispose.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Documents;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public sealed class ParentDrillDown : INotifyPropertyChanged
    {
        private readonly string m_Title;
        private readonly int m_Level;
        /// <summary>
        /// Kept and returned as the same list instance passed to the constructor, so later changes
        /// the caller makes to it show here.
        /// </summary>
        private readonly List<LayoutEntityByPage> m_PreviousEntitities;
        private FlowDocument _richTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        public BoardModalWindow ContainingWindow { get; set; }
        public int EntityDrillBy { get; private set; }

        public FlowDocument RichTitle
        {
            // Each read returns the result of Cloner.XamlClone on the stored document, not the
            // stored instance itself.
            get { return Cloner.XamlClone(_richTitle); }
            private set { _richTitle = value; }
        }

        public List<LayoutEntityByPage> PreviousEntitities
        {
            get { return m_PreviousEntitities; }
        }

        public int Level
        {
            get { return m_Level; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        /// <summary>
        /// Makes the plain title the display text wherever the object is shown as a string.
        /// </summary>
        public override string ToString()
        {
            return m_Title;
        }

        public ParentDrillDown(FlowDocument richTitle, string title, int level, int entityDrillBy, List<LayoutEntityByPage> previousEntitities)
        {
            m_Level = level;
            m_Title = title;
            m_PreviousEntitities = previousEntitities;
            EntityDrillBy = entityDrillBy;
            RichTitle = richTitle;
        }

        #region Cleanup

        public void Dispose()
        {
            ContainingWindow = null;
            RichTitle = null;
        }

        #endregion
    }

}
