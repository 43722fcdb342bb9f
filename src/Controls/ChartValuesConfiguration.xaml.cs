/*
 * Sends WPF command queries and command executions for chart settings (primary Y axis, secondary Y
 * axis, markers, marker colour and marker angle) to shared helpers, and each handler names its
 * setting with a fixed string key such as "AxisYCurrency". Every CanExecute handler passes its
 * key, this control and the event args to ConfigurationControlUtilities.ManageCanExecute. Its
 * Execute partner passes the same key to ChartManageExecute. The marker format and marker angle
 * Execute handlers then call ChartRefreshMarkers. When the referenced objects change, the control
 * also raises a change notification for MarkerRotationAngle.
 */
using BoardProcedures;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class ChartValuesConfiguration : ChartConfigurationControl
    {
        /// <summary>
        /// InitializeComponent builds the elements declared in the paired XAML, so it has to run
        /// first for anything declared there, including any bindings to the handlers below, to
        /// exist.
        /// </summary>
        public ChartValuesConfiguration()
        {
            InitializeComponent();
        }

        #region Axis Y command executors and can executors methods
        
        /// <summary>
        /// The signature matches CanExecuteRoutedEventHandler, so it can be attached to a
        /// CommandBinding. The sender is ignored, and the decision is left to ManageCanExecute,
        /// which gets the key and this control.
        /// </summary>
        public void ChartAxisYCurrencyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYCurrency", this, e);
        }

        public void ChartAxisYPostfixCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYPostfix", this, e);
        }

        /// <summary>
        /// ChartManageExecute is called without a qualifier, so it is a member of this class or of
        /// ChartConfigurationControl. Each Execute handler must pass exactly the same key string as
        /// its CanExecute partner.
        /// </summary>
        public void ChartAxisYCurrencyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("AxisYCurrency", this, e);
        }

        public void ChartAxisYPostfixCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("AxisYPostfix", this, e);
        }


        public void ChartAxisYDecimalNumberCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYDecimalNumber", this, e);
        }

        public void ChartAxisYDecimalNumberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("AxisYDecimalNumber", this, e);
        }

        /// <summary>
        /// The method name repeats "AxisY", but the key it passes is "AxisYThousandSeparator".
        /// Renaming the method affects only whatever refers to it by name, not the key.
        /// </summary>
        public void ChartAxisYAxisYThousandSeparatorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYThousandSeparator", this, e);
        }

        public void ChartAxisYAxisYThousandSeparatorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("AxisYThousandSeparator", this, e);
        }

        public void ChartAxisYPercentageCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYPercentage", this, e);
        }

        public void ChartAxisYPercentageCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("AxisYPercentage", this, e);
        }
        #endregion

        #region Color on series methods

        /// <summary>
        /// Unlike the marker format handlers further down, this Execute handler does not follow
        /// ChartManageExecute with ChartRefreshMarkers.
        /// </summary>
        public void MarkerColorBasedOnSeriesColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerColorBasedOnSeriesColor", this, e);
        }

        public void MarkerColorBasedOnSeriesColorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerColorBasedOnSeriesColor", this, e);
        }	

        #endregion

        #region Secondary axis Y command executors and can executors methods
        
        /// <summary>
        /// The pattern is the same as for the primary axis, but every key carries the
        /// "SecondaryAxisY" prefix so the two axes' settings stay distinct.
        /// </summary>
        public void ChartSecondaryAxisYCurrencyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYCurrency", this, e);
        }

        public void ChartSecondaryAxisYPostfixCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYPostfix", this, e);
        }

        public void ChartSecondaryAxisYCurrencyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("SecondaryAxisYCurrency", this, e);
        }

        public void ChartSecondaryAxisYPostfixCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("SecondaryAxisYPostfix", this, e);
        }


        public void ChartSecondaryAxisYDecimalNumberCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYDecimalNumber", this, e);
        }

        public void ChartSecondaryAxisYDecimalNumberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("SecondaryAxisYDecimalNumber", this, e);
        }

        /// <summary>
        /// As with the primary axis, the method name doubles "AxisY" while the key is just
        /// "SecondaryAxisYThousandSeparator".
        /// </summary>
        public void ChartSecondaryAxisYAxisYThousandSeparatorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYThousandSeparator", this, e);
        }

        public void ChartSecondaryAxisYAxisYThousandSeparatorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("SecondaryAxisYThousandSeparator", this, e);
        }

        public void ChartSecondaryAxisYPercentageCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SecondaryAxisYPercentage", this, e);
        }

        public void ChartSecondaryAxisYPercentageCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("SecondaryAxisYPercentage", this, e);
        }
        #endregion

        #region Markers command executors and can executors methods
        public void MarkerCurrencyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerCurrency", this, e);
        }

        public void MarkerPostfixCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerPostfix", this, e);
        }

        /// <summary>
        /// ChartRefreshMarkers runs only after ChartManageExecute has returned, so the refresh
        /// follows the handling of the command. Every marker format and marker angle Execute
        /// handler keeps this order.
        /// </summary>
        public void MarkerCurrencyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerCurrency", this, e);

            ChartRefreshMarkers(this);
        }

        public void MarkerPostfixCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerPostfix", this, e);

            ChartRefreshMarkers(this);
        }

        public void MarkerDecimalNumberCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerDecimalNumber", this, e);
        }

        public void MarkerDecimalNumberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerDecimalNumber", this, e);

            ChartRefreshMarkers(this);
        }

        public void MarkerThousandSeparatorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerThousandSeparator", this, e);
        }

        public void MarkerThousandSeparatorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerThousandSeparator", this, e);

            ChartRefreshMarkers(this);
        }

        public void MarkerPercentageCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkerPercentage", this, e);
        }

        public void MarkerPercentageCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkerPercentage", this, e);

            ChartRefreshMarkers(this);
        }
        #endregion

        #region Markers angles
        /// <summary>
        /// The key here is "MarkersAngle", with an "s", and both handlers of the pair use that
        /// spelling.
        /// </summary>
        public void MarkerAngleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("MarkersAngle", this, e);
        }

        public void MarkerAngleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ChartManageExecute("MarkersAngle", this, e);

            ChartRefreshMarkers(this);
        }
        #endregion

        #region Series methods
        /// <summary>
        /// The base handling runs first, and only after it returns is the extra notification
        /// raised.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();

            // The string must match the MarkerRotationAngle property name exactly, or bindings to
            // that property will not re-read it.
            NotifyPropertyChanged("MarkerRotationAngle");
        }
        #endregion
    }
}
