// Stand-in for Actipro's ribbon control library: how a checkable ribbon control talks to its
// command through a checkable command parameter.
using System;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Gives a checkable control whose command has no parameter of its own a
    /// <see cref="CheckableCommandParameter"/>: each query of the command lets a handler report
    /// the checked state, which the control then shows, and each run tells the handler the state
    /// the control had before the click.
    /// </summary>
    internal sealed class CheckableCommandSupport
    {
        private readonly System.Windows.Controls.Primitives.ToggleButton m_owner;
        private readonly CheckableCommandParameter m_parameter = new CheckableCommandParameter();
        private readonly EventHandler m_canExecuteChangedHandler;
        private ICommand m_command;

        /// <summary>
        /// Creates the support for the given control.
        /// </summary>
        public CheckableCommandSupport(System.Windows.Controls.Primitives.ToggleButton owner)
        {
            m_owner = owner;
            // Kept in a field: routed commands hold their CanExecuteChanged handlers weakly.
            m_canExecuteChangedHandler = OnCanExecuteChanged;
        }

        /// <summary>
        /// Follows a new command of the control: the control takes its label and tooltip from it,
        /// and shows the checked state it reports.
        /// </summary>
        public void OnCommandChanged(ICommand command)
        {
            Primitives.ControlBase.TakeTextFromCommand(m_owner, Primitives.ControlBase.LabelProperty, command);
            if (m_command != null)
                m_command.CanExecuteChanged -= m_canExecuteChangedHandler;

            m_command = command;

            if (m_command != null)
            {
                m_command.CanExecuteChanged += m_canExecuteChangedHandler;
                if (m_owner.ReadLocalValue(System.Windows.Controls.Primitives.ButtonBase.CommandParameterProperty) == DependencyProperty.UnsetValue)
                {
                    m_owner.CommandParameter = m_parameter;
                    // The button asked whether the command can run before it had this parameter.
                    CommandManager.InvalidateRequerySuggested();
                }
            }

            ShowCommandState();
        }

        /// <summary>
        /// Puts the state of the control before the click into the parameter the command runs with.
        /// </summary>
        public void OnClicking()
        {
            if (UsesOwnParameter)
            {
                m_parameter.Handled = false;
                m_parameter.IsChecked = m_owner.IsChecked;
            }
        }

        private bool UsesOwnParameter
        {
            get { return ReferenceEquals(m_owner.CommandParameter, m_parameter); }
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            ShowCommandState();
        }

        private void ShowCommandState()
        {
            if (m_command == null || !UsesOwnParameter)
                return;

            m_parameter.Handled = false;
            m_parameter.IsChecked = m_owner.IsChecked;

            var routedCommand = m_command as RoutedCommand;
            if (routedCommand != null)
                routedCommand.CanExecute(m_parameter, m_owner.CommandTarget ?? m_owner);
            else
                m_command.CanExecute(m_parameter);

            if (m_parameter.Handled)
                m_owner.SetCurrentValue(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, m_parameter.IsChecked);
        }
    }
}
