/*
 * Holds the bindable data for one expander toolbar button: its type, tooltip, image path, command
 * and visibility, plus a toggle variant that adds a pressed state. Only Visibility and IsPressed
 * raise change notification through the MVVM Light base; the others are plain auto-properties, so
 * changes to them after construction are not announced.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace BoardToolbox.Controls
{
    public class AnimatedExpanderButtonViewModel : ViewModelBase
    {
        private Visibility _visibility;

        public AnimatedExpanderButtonType Type { get; set; }

        public string Tooltip { get; set; }

        public string ImagePath { get; set; }

        public RelayCommand Command { get; set; }

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                RaisePropertyChanged(() => Visibility);
            }
        }

        /// <summary>
        /// Visibility defaults to Collapsed when it is not given.
        /// </summary>
        public AnimatedExpanderButtonViewModel(AnimatedExpanderButtonType type, string tooltip, string imagePath, RelayCommand command, Visibility visibility = Visibility.Collapsed)
        {
            Type = type;
            Tooltip = tooltip;
            ImagePath = imagePath;
            Command = command;
            // This goes through the property setter, so it raises PropertyChanged during
            // construction, before any listener can be attached.
            Visibility = visibility;
        }
    }

    public class AnimatedExpanderToggleButtonViewModel : AnimatedExpanderButtonViewModel
    {
        private bool _isPressed;

        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                _isPressed = value;
                RaisePropertyChanged(() => IsPressed);
            }
        }

        public AnimatedExpanderToggleButtonViewModel(AnimatedExpanderButtonType type, string tooltip, string imagePath, RelayCommand command, Visibility visibility = Visibility.Collapsed, bool isPressed = false)
            : base(type, tooltip, imagePath, command, visibility)
        {
            // Set after the base constructor, so the toggle carries its pressed state as soon as
            // it is built.
            IsPressed = isPressed;
        }
    }
}
