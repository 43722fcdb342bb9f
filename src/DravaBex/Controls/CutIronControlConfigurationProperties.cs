/*
 * Holds two selection indexes for a configuration control, both starting at -1, and raises a
 * property-change notification when either is set. IsActive is derived from the entity index, so
 * setting that index also notifies IsActive.
 */
using System;
using BoardUtilities;
using System.ComponentModel;
using BoardToolbox.Controls;

namespace DravaBex.Controls
{
    [Serializable]
    public class CutIronControlConfigurationProperties : AbstractSelectionControlConfigurationProperties
    {
        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SelectedEntityIdx
        {
            get { return _selectedEntityIdx; }
            set
            {
                // IsActive is computed from this value and has no setter of its own, so this
                // setter must announce it as well.
                _selectedEntityIdx = value;
                NotifyPropertyChanged("SelectedEntityIdx");
                NotifyPropertyChanged("IsActive");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int SelectedCubeIdx
        {
            get { return _cubeIdx; }
            set
            {
                _cubeIdx = value;
                NotifyPropertyChanged("SelectedCubeIdx");
            }
        }

        /// <summary>
        /// This method indicates if there is an entity inside the view.
        /// </summary>
        public bool IsActive
        {
            get { return SelectedEntityIdx > -1; }
        }
        #endregion

        #region Members
        private int _cubeIdx = -1;
        private int _selectedEntityIdx = -1;
        #endregion

    }
}
