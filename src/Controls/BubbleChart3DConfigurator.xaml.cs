/*
 * Handles the WPF routed commands of a configuration panel for a 3D bubble chart, with one
 * CanExecute and one Executed handler per chart setting. Most pairs pass a string key naming the
 * setting, the control itself and the event args to ConfigurationControlUtilities.ManageCanExecute
 * and ManageExecute, so both halves of a pair must use the same key. The six color settings (axis
 * X and Y lines, their secondary lines, legend background and bubble) also have a second pair,
 * which sends null for that key through SetCommonValue. That second pair is enabled only when
 * ReferenceObjs has at least one entry and BoardContext.Current.IsDesignMode is true. The only
 * state these handlers read directly is ReferenceObjs from the base class and
 * BoardContext.Current.
 */
using System.Windows.Input;
using BoardUtilities;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;


namespace BoardToolbox.Controls
{
    public partial class BubbleChart3DConfigurator : BoardRibbonConfigurationControl
    {

        public BubbleChart3DConfigurator()
        {
            // InitializeComponent loads the XAML half of this partial class, so any element or
            // binding declared there exists only after this call returns.
            InitializeComponent();
        }

        #region commands LineAxisX
        /// <summary>
        /// The signature matches CanExecuteRoutedEventHandler, so this method can be attached to a
        /// CommandBinding. The sender is ignored, and the value of e.CanExecute is left entirely to
        /// ManageCanExecute for the LineAxisXColor key.
        /// </summary>
        public void AxisXLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("LineAxisXColor", this, e);
        }
        /// <summary>
        /// The key must match the one in the CanExecute handler above. If the two differ, the
        /// command would be enabled by one setting's rule while ManageExecute acts on another
        /// setting.
        /// </summary>
        public void AxisXLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("LineAxisXColor", this, e);
        }

        #region LineAxisX.DefaultColor
        public void AxisXLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The enabling rule is written here instead of going through ManageCanExecute.
            // Example: with ReferenceObjs.Count at 0 the result is false even in design mode, and
            // with Count at 2 outside design mode it is also false.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void AxisXLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // e.Parameter is never read and null is passed as the value. Unlike the ManageExecute
            // path, nothing from the invoking command reaches SetCommonValue.
            ConfigurationControlUtilities.SetCommonValue("LineAxisXColor", null, this);
        }
        #endregion
        #endregion

        #region commands AxisXValue
        public void AxisXValueCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This setting has no null-value pair, so this handler and the next are the only
            // commands touching the AxisXValue key.
            ConfigurationControlUtilities.ManageCanExecute("AxisXValue", this, e);
        }
        public void AxisXValueCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("AxisXValue", this, e);
        }
        #endregion
        #region commands IsAxisXVisible
        public void IsAxisXVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key IsAxisXVisible matches the method name here, but the keys are literal
            // strings throughout and are not derived from method names.
            ConfigurationControlUtilities.ManageCanExecute("IsAxisXVisible", this, e);
        }
        public void IsAxisXVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsAxisXVisible", this, e);
        }
        #endregion

        #region commands AxisXLabelVisible
        public void IsLabelXVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The region is titled AxisXLabelVisible, but the key passed is IsLabelXVisible. The
            // key string, not the region title, is what ManageCanExecute receives.
            ConfigurationControlUtilities.ManageCanExecute("IsLabelXVisible", this, e);
        }
        public void IsLabelXVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsLabelXVisible", this, e);
        }
        #endregion
        #region commands LineSecondaryAxisX
        public void SecondaryAxisXLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key puts "Secondary" before "LineAxisXColor". It does not follow the method
            // name's AxisXLine ordering, so searching by method name will not find it.
            ConfigurationControlUtilities.ManageCanExecute("SecondaryLineAxisXColor", this, e);
        }
        public void SecondaryAxisXLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SecondaryLineAxisXColor", this, e);
        }

        #region SecondaryLineAxisX.DefaultColor
        public void SecondaryAxisXLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This is a separate copy of the same enabling rule. Changing it here does not change
            // the other five color settings.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void SecondaryAxisXLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // This uses the same SecondaryLineAxisXColor key as the pair above, so the null sent
            // here targets the setting that pair edits.
            ConfigurationControlUtilities.SetCommonValue("SecondaryLineAxisXColor", null, this);
        }
        #endregion
        #endregion
        #region commands IsSecondaryAxisXVisible
        public void IsSecondaryAxisXVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("IsSecondaryAxisXVisible", this, e);
        }
        public void IsSecondaryAxisXVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsSecondaryAxisXVisible", this, e);
        }
        #endregion

        #region commands IsSecondaryAxisXLabelVisible
        public void IsSecondaryLabelXVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This pair and the X-axis label pair use different keys, so each label visibility is
            // gated and changed on its own.
            ConfigurationControlUtilities.ManageCanExecute("IsSecondaryLabelXVisible", this, e);
        }
        public void IsSecondaryLabelXVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsSecondaryLabelXVisible", this, e);
        }
        #endregion
        #region commands LineAxisY
        public void AxisYLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("LineAxisYColor", this, e);
        }
        public void AxisYLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("LineAxisYColor", this, e);
        }

        #region LineAxisY.DefaultColor
        public void AxisYLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This is the same rule as the other null-value handlers: at least one entry in
            // ReferenceObjs and design mode both required.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void AxisYLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Null is sent for LineAxisYColor regardless of what the ManageExecute path last
            // applied to that key.
            ConfigurationControlUtilities.SetCommonValue("LineAxisYColor", null, this);
        }
        #endregion
        #endregion

        #region commands AxisYValue
        public void AxisYValueCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AxisYValue", this, e);
        }
        public void AxisYValueCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("AxisYValue", this, e);
        }
        #endregion
        #region commands IsAxisYVisible
        public void IsAxisYVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("IsAxisYVisible", this, e);
        }
        public void IsAxisYVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsAxisYVisible", this, e);
        }
        #endregion

        #region commands AxisYLabelVisible
        public void IsLabelYVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("IsLabelYVisible", this, e);
        }
        public void IsLabelYVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsLabelYVisible", this, e);
        }
        #endregion
        #region commands LineSecondaryAxisY
        public void SecondaryAxisYLineBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key mirrors the secondary X-axis pattern, with "Secondary" ahead of
            // "LineAxisYColor".
            ConfigurationControlUtilities.ManageCanExecute("SecondaryLineAxisYColor", this, e);
        }
        public void SecondaryAxisYLineBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SecondaryLineAxisYColor", this, e);
        }
        #region SecondaryLineAxisY.DefaultColor
        public void SecondaryAxisYLineDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The check is evaluated on every CanExecute query. The result follows ReferenceObjs
            // and BoardContext.Current at that moment, and nothing is cached.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void SecondaryAxisYLineDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the secondary Y line color key receives null here. The primary LineAxisYColor
            // is left as it is.
            ConfigurationControlUtilities.SetCommonValue("SecondaryLineAxisYColor", null, this);
        }
        #endregion
        #endregion

        #region commands IsSecondaryAxisYVisible
        public void IsSecondaryAxisYVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("IsSecondaryAxisYVisible", this, e);
        }
        public void IsSecondaryAxisYVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsSecondaryAxisYVisible", this, e);
        }
        #endregion

        #region commands IsSecondaryAxisYLabelVisible
        public void IsSecondaryLabelYVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This key must stay consistent with the Executed handler below, as with every pair in
            // this class.
            ConfigurationControlUtilities.ManageCanExecute("IsSecondaryLabelYVisible", this, e);
        }
        public void IsSecondaryLabelYVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsSecondaryLabelYVisible", this, e);
        }
        #endregion
        #region commands Legend
        public void LegendBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key is LegendBackgroundColor, while the handler names omit "Color". Only the
            // string matters to ConfigurationControlUtilities.
            ConfigurationControlUtilities.ManageCanExecute("LegendBackgroundColor", this, e);
        }
        public void LegendBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("LegendBackgroundColor", this, e);
        }

        #region Legend.DefaultColor
        public void LegendDefaultBackgroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The legend color's null-value command follows the same gate as the axis line colors.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void LegendDefaultBackgroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The null value goes to LegendBackgroundColor through SetCommonValue, bypassing
            // ManageExecute.
            ConfigurationControlUtilities.SetCommonValue("LegendBackgroundColor", null, this);
        }
        #endregion
        #endregion

        #region commands LegendVisible
        public void IsLegendVisibleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Legend visibility has no null-value pair. Only this pair and its Executed
            // counterpart use the IsLegendVisible key.
            ConfigurationControlUtilities.ManageCanExecute("IsLegendVisible", this, e);
        }
        public void IsLegendVisibleCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("IsLegendVisible", this, e);
        }
        #endregion
        #region commands Bubble
        public void BubbleColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The key is BubbleColor. The null-value pair below shares it, so both commands act on
            // the same setting.
            ConfigurationControlUtilities.ManageCanExecute("BubbleColor", this, e);
        }
        public void BubbleColorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BubbleColor", this, e);
        }

        #region Bubble.DefaultColor
        public void BubbleDefaultColorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The handler names here read DefaultColor instead of DefaultBackground, but the rule
            // is identical to the other five null-value handlers.
            e.CanExecute = ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode;
        }
        public void BubbleDefaultColorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // This is the last null-value handler. Like the others it ignores sender and e, and
            // passes only the key, null and this control.
            ConfigurationControlUtilities.SetCommonValue("BubbleColor", null, this);
        }
        #endregion
        #endregion
    }
}
