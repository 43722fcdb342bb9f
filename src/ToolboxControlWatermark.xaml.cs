/*
 * Placeholder element whose Text starts as a localized drag-and-drop hint. A change to ControlType
 * decides whether that hint is restored and whether the inner box's visibility follows
 * BoardContext.Current.IsDesignMode. HideText and Text are plain dependency properties with no
 * change callbacks.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BoardBaseClasses;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardUILibrary;

#endregion

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for ToolboxControlWatermark.xaml
    /// </summary>
    public partial class ToolboxControlWatermark
    {
        /// <summary>
        /// Localized once, when the type is initialized; a later culture change does not update it.
        /// </summary>
        public static readonly string ContainerText = Localize.Me("Select this container and drag & drop\r\nhere objects from the toolbox");
        public static DependencyProperty ControlTypeProperty = DependencyProperty.Register("ControlType", typeof(ToolboxControlType), typeof(ToolboxControlWatermark), new PropertyMetadata(ControlTypeChanged));

        /// <summary>
        /// WPF runs this only when ControlType actually changes. Assigning Matrix, the default, to
        /// a fresh instance therefore skips it.
        /// </summary>
        private static void ControlTypeChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            ToolboxControlWatermark instance = (ToolboxControlWatermark)dpo;
            // DataView and Trellis never get the hint back. Other types refill it only when Text
            // has been emptied, since the constructor already set it.
            if ((ToolboxControlType)e.NewValue != ToolboxControlType.DataView
                    && (ToolboxControlType)e.NewValue != ToolboxControlType.Trellis
                    && String.IsNullOrEmpty(instance.Text))
            {
                instance.Text = ContainerText;
            }

            if ((ToolboxControlType)e.NewValue != ToolboxControlType.Trellis)
            {
                // The source is the BoardContext.Current instance at this moment; if Current is
                // later replaced, the binding keeps the old instance.
                Binding myBinding = new Binding("IsDesignMode");
                myBinding.Converter = new BoolVisibilityCollapsedConverter();
                myBinding.Source = BoardContext.Current;
                instance.box.SetBinding(VisibilityProperty, myBinding);
            } else { // In case it's a trellis we need to clear the visibility binding to let Visibility.Visible apply.
                BindingOperations.ClearBinding(instance.box, VisibilityProperty);
            }
        }

        public ToolboxControlType ControlType
        {
            get { return (ToolboxControlType)GetValue(ControlTypeProperty); }
            set { SetValue(ControlTypeProperty, value); }
        }

        public static DependencyProperty HideTextProperty = DependencyProperty.Register("HideText", typeof(bool), typeof(ToolboxControlWatermark), new PropertyMetadata(false));
        public bool HideText
        {
            get { return (bool)GetValue(HideTextProperty); }
            set { SetValue(HideTextProperty, value); }
        }

        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToolboxControlWatermark), new PropertyMetadata(string.Empty));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ToolboxControlWatermark()
        {
            // Set before InitializeComponent, so a Text value in the markup loaded there takes
            // precedence; the property's own default is an empty string.
            Text = ContainerText;
            InitializeComponent();
        }
    }
}
