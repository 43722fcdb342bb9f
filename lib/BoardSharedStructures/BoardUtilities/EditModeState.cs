using System;
using System.ComponentModel;

namespace BoardUtilities
{
    /// <summary>
    /// Whether the screens are being designed: the editing commands of the controls show only
    /// then. It is the flag behind BoardContext.IsDesignMode; design mode is switched there.
    /// </summary>
    public sealed class EditModeState : INotifyPropertyChanged
    {
        private static readonly EditModeState _current = new EditModeState();
        private bool _isDesignMode;

        private EditModeState()
        {
        }

        /// <summary>
        /// Raised when design mode is switched.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The state of the application.
        /// </summary>
        public static EditModeState Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The screens are being designed.
        /// </summary>
        public bool IsDesignMode
        {
            get { return _isDesignMode; }
            set
            {
                if (_isDesignMode == value)
                {
                    return;
                }
                _isDesignMode = value;
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("IsDesignMode"));
                }
            }
        }
    }
}
