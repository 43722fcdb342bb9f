// Stand-in for Actipro's ribbon control library: how a value-picking ribbon control talks to its
// command through an object value command parameter.
using System;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Links a control that picks a value to its command: each query of the command tells whether
    /// the control is enabled and lets a handler report the current value, which the control then
    /// shows; a picked value runs the command with an <see cref="ObjectValueCommandParameter"/>.
    /// </summary>
    internal sealed class ValueCommandSupport
    {
        private readonly UIElement m_owner;
        private readonly Action<object> m_showValue;
        private readonly EventHandler m_canExecuteChangedHandler;
        private ICommand m_command;
        private bool m_canExecute = true;
        private bool m_isShowingValue;

        /// <summary>
        /// Creates the link for the given control.
        /// </summary>
        /// <param name="owner">The control.</param>
        /// <param name="showValue">Shows a value that a handler reported.</param>
        public ValueCommandSupport(UIElement owner, Action<object> showValue)
        {
            m_owner = owner;
            m_showValue = showValue;
            // Kept in a field: routed commands hold their CanExecuteChanged handlers weakly.
            m_canExecuteChangedHandler = OnCanExecuteChanged;
        }

        /// <summary>
        /// Whether the command can run; true when there is no command.
        /// </summary>
        public bool CanExecute
        {
            get { return m_canExecute; }
        }

        /// <summary>
        /// Follows a new command of the control.
        /// </summary>
        public void OnCommandChanged(ICommand command)
        {
            if (m_command != null)
                m_command.CanExecuteChanged -= m_canExecuteChangedHandler;

            m_command = command;

            if (m_command != null)
                m_command.CanExecuteChanged += m_canExecuteChangedHandler;

            ShowCommandState();
        }

        /// <summary>
        /// Runs the command with the picked value, if it can run.
        /// </summary>
        public void Execute(object value)
        {
            if (m_command == null || m_isShowingValue)
                return;

            var parameter = new ObjectValueCommandParameter { Value = value };
            var routedCommand = m_command as RoutedCommand;
            if (routedCommand != null)
            {
                if (routedCommand.CanExecute(parameter, m_owner))
                    routedCommand.Execute(parameter, m_owner);
            }
            else if (m_command.CanExecute(parameter))
            {
                m_command.Execute(parameter);
            }
        }

        private void OnCanExecuteChanged(object sender, EventArgs e)
        {
            ShowCommandState();
        }

        private void ShowCommandState()
        {
            if (m_command == null)
            {
                m_canExecute = true;
            }
            else
            {
                var parameter = new ObjectValueCommandParameter();
                var routedCommand = m_command as RoutedCommand;
                m_canExecute = routedCommand != null
                    ? routedCommand.CanExecute(parameter, m_owner)
                    : m_command.CanExecute(parameter);

                if (parameter.Handled)
                {
                    m_isShowingValue = true;
                    try
                    {
                        m_showValue(parameter.UpdatedValue);
                    }
                    finally
                    {
                        m_isShowingValue = false;
                    }
                }
            }

            m_owner.CoerceValue(UIElement.IsEnabledProperty);
        }
    }
}
