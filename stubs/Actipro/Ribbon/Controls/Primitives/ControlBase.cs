// Stand-in for Actipro's ribbon control library: the base of the ribbon buttons, with their label,
// small image and Click event.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// The base of the ribbon buttons: a WPF button that shows its <see cref="Label"/> as content,
    /// holds a small image, takes label and tooltip from a ribbon command that gives none of its
    /// own, and raises the ribbon <see cref="Click"/> event after running its command.
    /// </summary>
    public class ControlBase : System.Windows.Controls.Button
    {
        /// <summary>
        /// Identifies the <see cref="Label"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(ControlBase),
                new FrameworkPropertyMetadata(null, OnLabelChanged));

        /// <summary>
        /// Identifies the <see cref="ImageSourceSmall"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageSourceSmallProperty =
            DependencyProperty.Register("ImageSourceSmall", typeof(ImageSource), typeof(ControlBase));

        /// <summary>
        /// Identifies the ribbon <see cref="Click"/> routed event.
        /// </summary>
        public static new readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble,
                typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(ControlBase));

        /// <summary>
        /// The text the control shows.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// The small image of the control.
        /// </summary>
        public ImageSource ImageSourceSmall
        {
            get { return (ImageSource)GetValue(ImageSourceSmallProperty); }
            set { SetValue(ImageSourceSmallProperty, value); }
        }

        /// <summary>
        /// Raised when the control is clicked, after its command has run.
        /// </summary>
        public new event EventHandler<ExecuteRoutedEventArgs> Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Runs the command and raises the WPF click, then the ribbon <see cref="Click"/> event.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new ExecuteRoutedEventArgs(ClickEvent, this));
        }

        /// <summary>
        /// Takes label and tooltip from a newly set ribbon command.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == CommandProperty)
                TakeTextFromCommand(this, LabelProperty, e.NewValue as ICommand);
        }

        /// <summary>
        /// Shows a new label as the content of a content control, unless the content is something
        /// other than the previous label.
        /// </summary>
        internal static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ContentControl;
            if (control != null && (control.Content == null || Equals(control.Content, e.OldValue)))
                control.SetCurrentValue(ContentControl.ContentProperty, e.NewValue);
        }

        /// <summary>
        /// Gives an element the label and description of a routed UI command as its label and
        /// tooltip, where the element has none of its own.
        /// </summary>
        internal static void TakeTextFromCommand(FrameworkElement element, DependencyProperty labelProperty, ICommand command)
        {
            var uiCommand = command as RoutedUICommand;
            if (uiCommand == null)
                return;

            if (!string.IsNullOrEmpty(uiCommand.Text) && HasNoValue(element, labelProperty))
                element.SetCurrentValue(labelProperty, uiCommand.Text);

            var ribbonCommand = command as Input.RibbonCommand;
            if (ribbonCommand != null && !string.IsNullOrEmpty(ribbonCommand.Description) && HasNoValue(element, ToolTipProperty))
                element.SetCurrentValue(ToolTipProperty, ribbonCommand.Description);
        }

        private static bool HasNoValue(DependencyObject element, DependencyProperty property)
        {
            return DependencyPropertyHelper.GetValueSource(element, property).BaseValueSource <= BaseValueSource.Default;
        }
    }
}
