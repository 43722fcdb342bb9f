/*
 * Serializable settings object for a carousel that holds its type and whether its navigator is
 * shown. Each setter stores the value and raises a change notification named after the property,
 * and both properties are tagged as formatting settings.
 */
using System;
using System.Xml.Serialization;
using BoardUtilities;
using BoardSharedStructures.BoardBaseClasses;
using BoardSharedStructures;
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class CarouselConfigurationProperties : ControlConfigurationProperties
    {
        #region Properties

        CarouselType _CarouselType;
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CarouselType CarouselType { get { return _CarouselType; } set { _CarouselType = value; NotifyPropertyChanged("CarouselType"); } }

        /// <summary>
        /// The navigator starts visible, while the carousel type starts at its enum's default
        /// value.
        /// </summary>
        bool _isNavigatorVisible = true; 
        
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsNavigatorVisible { get { return _isNavigatorVisible; } set { _isNavigatorVisible = value; NotifyPropertyChanged("IsNavigatorVisible"); } }

        #endregion
    }
}
