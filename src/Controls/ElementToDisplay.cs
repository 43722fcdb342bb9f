/*
 * Wraps an Element with display state: an active flag, a position, and a DisplayMode that selects
 * the text ToString returns. Each setter raises a change notification.
 */
using System;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class ElementToDisplay : Element
    {
        private bool _isActive;
        private Int32 _position;
        private DisplayEnum _displayMode;

        public DisplayEnum DisplayMode
        {
            get { return _displayMode; }
            set 
            { 
                _displayMode = value;
                NotifyPropertyChanged("DisplayMode"); 
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set 
            { 
                _isActive = value;
                NotifyPropertyChanged("IsActive");
            }
        }

        public Int32 Position
        {
            get { return _position; }
            set
            {
                _position = value;
                NotifyPropertyChanged("Position");
            }
        }

        /// <summary>
        /// Copies only Idx, Code and Description from el into the base. A null el throws before the
        /// body runs. Each assignment below goes through a setter and raises its notification.
        /// </summary>
        public ElementToDisplay(Element el, bool isActive, int position) :
            base(el.Idx, el.Code, el.Description)
        {
            IsActive = isActive;
            Position = position;
            DisplayMode = DisplayEnum.Description;
        }

        public ElementToDisplay()
        {
        }

        public override String ToString()
        {

            // Any DisplayMode value other than the three listed falls back to the base ToString.
            switch (DisplayMode)
            {
                case DisplayEnum.Description:
                    return Description;
                case DisplayEnum.CodeAndDescription:
                    return CodeAndDesc;
                case DisplayEnum.Code:
                    return Code;
                default:
                    return base.ToString();
            }
            
        }
    }
}
