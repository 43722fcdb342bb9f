using System;
using System.Windows.Media;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A style offered for a control: its settings and a picture of a sample control drawn with
    /// them. Each kind of control draws its own sample.
    /// </summary>
    public abstract class StylePreview : BoardBindableClass
    {
        private ControlConfigurationProperties _configurationSettings;
        private ImageSource _image;

        /// <summary>
        /// The settings of the style. Setting them draws the picture again.
        /// </summary>
        public ControlConfigurationProperties ConfigurationSettings
        {
            get { return _configurationSettings; }
            set
            {
                _configurationSettings = value;
                NotifyPropertyChanged("ConfigurationSettings");
                if (value != null)
                {
                    GenerateImage(value);
                }
            }
        }

        /// <summary>
        /// The picture of the sample control.
        /// </summary>
        public ImageSource Image
        {
            get { return _image; }
            protected set
            {
                _image = value;
                NotifyPropertyChanged("Image");
            }
        }

        /// <summary>
        /// Draws the sample control with the given settings into <see cref="Image"/>.
        /// </summary>
        protected abstract void GenerateImage(ControlConfigurationProperties confSettings);
    }
}
