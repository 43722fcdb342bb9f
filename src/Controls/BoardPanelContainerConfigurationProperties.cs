/*
 * Holds the panel container's two settings, whether it prints as a single object and whether its
 * size is locked, and raises a change notification named after the property on every set so bound
 * context-menu items update.
 */
using System;
using System.ComponentModel;

using BoardBaseClasses;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Configuration properties of the panel container
    /// </summary>
    [Serializable]
    public class BoardPanelContainerConfigurationProperties : ControlConfigurationProperties
    {
        #region Private Fields
        private bool _printAsSingleObject;
        /// <summary>
        /// Starts true, so a new container ignores ratio adjustments until the lock is cleared.
        /// </summary>
        private bool _lockSize = true;

        #endregion

        /// <summary>
        /// Gets and sets whether the container is printed as a single object.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public bool PrintAsSingleObject
        {
            get { return _printAsSingleObject; }
            set
            {
                _printAsSingleObject = value;
                // The string must match the property name, or bindings on PrintAsSingleObject will
                // not refresh.
                NotifyPropertyChanged("PrintAsSingleObject");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public bool LockSize
        {
            get { return _lockSize; }
            set
            {
                _lockSize = value;
                NotifyPropertyChanged("LockSize");
            }
        }
    }
}
