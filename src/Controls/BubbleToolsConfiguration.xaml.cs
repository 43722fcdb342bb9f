/*
 * Ribbon handlers that switch the interaction tool (pointer, rubber band, move) on every
 * BubbleChart3DControl in ReferenceObjs, plus a reset action. Each tool command's CanExecute
 * checks its ribbon button only when all controls currently use that tool, so when the tools are
 * mixed no tool button is checked. The execute handlers just call the matching select method on
 * each control. They do not trigger a requery themselves, so the checked state refreshes whenever
 * WPF next re-evaluates CanExecute.
 */
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class BubbleToolsConfiguration : BoardRibbonConfigurationControl
    {
        public BubbleToolsConfiguration()
        {
            InitializeComponent();

            InitializeCommandBindings();
        }

        #region Helper Methods 

        private void InitializeCommandBindings()
        {
            // Existing bindings are dropped so that only these four remain on this control.
            CommandBindings.Clear();

            // Each tool command gets its own CanExecute that reports the checked state; Reset uses
            // CanAlwaysExecute.
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubblePointer, BubblePointerCommandExecute, BubblePointerCanExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleRubber, BubbleRubberCommandExecute, BubbleRubberCanExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleSelector, BubbleSelectorCommandExecute, BubbleSelectorCanExecute));
            CommandBindings.Add(new CommandBinding(BubbleControlCommands.BubbleReset, BubbleResetCommandExecute, CanAlwaysExecute));
      
        }

        #endregion


        #region bubble Commands

        public void BubblePointerCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no reference objects there is nothing to act on, so the command is disabled
            // before the parameter is touched.
            if (ReferenceObjs == null)
            {
                e.CanExecute = false;
                return;
            }

            var parameter = e.Parameter as ICheckableCommandParameter;

            // Only a checkable parameter receives a checked state; the command is enabled either
            // way once ReferenceObjs exists.
            if (parameter != null)
            {
                var isChecked = true;
                // isChecked starts true, so an empty ReferenceObjs leaves the button checked. A
                // single control on another tool clears it: three controls on Pointer and one on
                // Move gives unchecked.
                foreach (BubbleChart3DControl control in ReferenceObjs)
                {
                    if (control.Control.Tool != SelectedTool.Pointer)
                    {
                        isChecked = false;
                    }
                }
                parameter.IsChecked = isChecked;
                parameter.Handled = true;
            }
            e.CanExecute = true;

        }

        public void BubblePointerCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.SelectPointer();
            }
        }

        /// <summary>
        /// Same pattern as the pointer check, testing against SelectedTool.RubberBand.
        /// </summary>
        public void BubbleRubberCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null)
            {
                e.CanExecute = false;
                return;
            }

            var parameter = e.Parameter as ICheckableCommandParameter;

            if (parameter != null)
            {
                var isChecked = true;
                foreach (BubbleChart3DControl control in ReferenceObjs)
                {
                    // The rubber-band button is checked while every control uses the rubber band.
                    if (control.Control.Tool != SelectedTool.RubberBand)
                    {
                        isChecked = false;
                    }
                }
                parameter.IsChecked = isChecked;
                parameter.Handled = true;
            }

            e.CanExecute = true;
        }

        public void BubbleRubberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.SelectRubberBand();
            }
        }

        public void BubbleSelectorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null)
            {
                e.CanExecute = false;
                return;
            }

            var parameter = e.Parameter as ICheckableCommandParameter;

            if (parameter != null)
            {
                bool isChecked = true;

                foreach (BubbleChart3DControl control in ReferenceObjs)
                {
                    // The Selector button is tied to SelectedTool.Move, not to a tool named after
                    // the selector.
                    if (control.Control.Tool != SelectedTool.Move)
                    {
                        isChecked = false;
                    }


                }
                parameter.IsChecked = isChecked;
                parameter.Handled = true;
            }

            e.CanExecute = true;
        }

        public void BubbleSelectorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.SelectSelector();
            }
        }

        /// <summary>
        /// Calls Reset on each control; it is registered with CanAlwaysExecute, so it is offered
        /// whatever the current tool is.
        /// </summary>
        public void BubbleResetCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            foreach (BubbleChart3DControl control in ReferenceObjs)
            {
                control.Control.Reset();
            }
        }
        #endregion
    }

}
