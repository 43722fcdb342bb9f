/*
 * Defines three ribbon commands and the code-behind that answers them for the transition settings
 * panel. TransitionCommands creates each RibbonCommand on first read and then hands back the same
 * static instance. Each CanExecute and Executed handler in TransitionConfiguration passes a
 * property name and itself to ConfigurationControlUtilities, which does the actual work.
 * Horizontal alignment is the one exception: it is refused whenever the vertical alignment combo
 * box holds Center.
 */
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using BoardUtilities.Globalization;
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;
using BoardSharedStructures.BoardBaseClasses;
using BoardToolbox.Controls;

namespace DravaBex.Controls
{
    /// <summary>
    /// Static holder whose properties are read as command sources; each backing field stays null
    /// until its property is first read.
    /// </summary>
    internal class TransitionCommands
    {
        private static RibbonCommand _transformEffectType;
        private static RibbonCommand _alignVertically;
        private static RibbonCommand _alignHorizontally;

        public static RibbonCommand TransformEffectType
        {
            get
            {
                // Created on first access only; later reads return the cached command, so every
                // caller shares one instance.
                if (_transformEffectType == null)
                    _transformEffectType =
                        new RibbonCommand("TransformEffectType", typeof (ActiproSoftware.Windows.Controls.Ribbon.Ribbon)
                                          , Localize.Me("Transform Effect"), null, null,Localize.Me("Transform Effect"));

                return _transformEffectType;
            }
        }

        public static RibbonCommand AlignVertically
        {
            get
            {
                if (_alignVertically == null)
                    _alignVertically =
                        new RibbonCommand("AlignVertically", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon)
                                          , Localize.Me("Navigation Alignment"), null, null, Localize.Me("Vertical Alignment"));

                return _alignVertically;
            }
        }

        public static RibbonCommand AlignHorizontally
        {
            get
            {
                if (_alignHorizontally == null)
                    _alignHorizontally =
                        new RibbonCommand("AlignHorizontally", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon)
                                          , Localize.Me("Navigation Alignment"), null, null, Localize.Me("Horizontal Alignment"));

                return _alignHorizontally;
            }
        }
    }


    /// <summary>
    /// Interaction logic for TransitionConfiguration.xaml
    /// </summary>
    public partial class TransitionConfiguration
    {
        #region Constructors

        public TransitionConfiguration()
        {
            InitializeComponent();
        }

        #endregion




        /// <summary>
        /// The string passed here, TransformsEffect, matches the property name on
        /// TransitionConfigurationProperties, as do HorizontalAlign and VerticalAlign in the
        /// handlers below.
        /// </summary>
        private void TransformEffectTypeCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("TransformsEffect", this, e);
        }

        private void TransformEffectTypeExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("TransformsEffect", this, e);
        }

        private void AlignHorizontallyCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // The as-cast yields null when nothing is selected or the item is not a
            // VerticalAlignmentType, and then the normal CanExecute check runs.
            var alignment = VerticalAlignmentComboBox.SelectedItem as VerticalAlignmentType?;

            // We need to disable horizontal alignment if alignment is center.
            if (alignment != null && alignment == VerticalAlignmentType.Center)
            {
                // Returning here skips ManageCanExecute, so while Center is chosen the command
                // stays disabled whatever that utility would decide.
                e.CanExecute = false;
                return;
            }

            ConfigurationControlUtilities.ManageCanExecute("HorizontalAlign", this, e);
        }

        private void AlignHorizontallyExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("HorizontalAlign", this, e);
        }

        private void AlignVerticallyCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("VerticalAlign", this, e);
        }

        private void AlignVerticallyExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("VerticalAlign", this, e);
        }

    }
}
