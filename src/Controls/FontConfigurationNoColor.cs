using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardProcedures;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardClientLibrary;
using BoardUtilities.Globalization;
using Microsoft.CSharp.RuntimeBinder;
using System.Windows;
using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This class is used for all controls that does not have colors in the font.
    /// In the constructor should pass false, it is do not display color options.
    /// </summary>
    public class FontConfigurationNoColor:FontConfiguration
    {
        /// <summary>
        /// Passing false to the base constructor is the only thing this class adds. It hides the
        /// colour options, so use this type for any control whose font has no colour settings.
        /// Every other font behaviour comes from FontConfiguration unchanged.
        /// </summary>
        public FontConfigurationNoColor() : base(false)
        {

        }


    }
}
