// Stand-in for Actipro's ribbon control library: the ribbon button that opens a popup.
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A ribbon button that opens its <see cref="PopupContent"/> in a WPF popup below itself when
    /// clicked; the popup closes when the user clicks elsewhere.
    /// </summary>
    [ContentProperty("PopupContent")]
    public class PopupButton : Primitives.ButtonBase
    {
        /// <summary>
        /// Identifies the <see cref="PopupContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register("PopupContent", typeof(object), typeof(PopupButton),
                new FrameworkPropertyMetadata(null, OnPopupContentChanged));

        /// <summary>
        /// Identifies the <see cref="IsPopupOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupButton),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenChanged));

        /// <summary>
        /// Identifies the <see cref="PopupOpened"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PopupOpenedEvent =
            EventManager.RegisterRoutedEvent("PopupOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PopupButton));

        /// <summary>
        /// Identifies the <see cref="PopupOpening"/> routed event.
        /// </summary>
        public static readonly RoutedEvent PopupOpeningEvent =
            EventManager.RegisterRoutedEvent("PopupOpening", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(PopupButton));

        private readonly System.Windows.Controls.Primitives.Popup m_popup;

        /// <summary>
        /// Creates a popup button with a closed popup.
        /// </summary>
        public PopupButton()
        {
            m_popup = new System.Windows.Controls.Primitives.Popup
            {
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                StaysOpen = false
            };
            m_popup.SetBinding(System.Windows.Controls.Primitives.Popup.IsOpenProperty,
                new Binding("IsPopupOpen") { Source = this, Mode = BindingMode.TwoWay });
            AddLogicalChild(m_popup);
        }

        /// <summary>
        /// What the popup shows.
        /// </summary>
        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        /// <summary>
        /// Whether the popup is open.
        /// </summary>
        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        /// <summary>
        /// Raised when the popup has opened.
        /// </summary>
        public event RoutedEventHandler PopupOpened
        {
            add { AddHandler(PopupOpenedEvent, value); }
            remove { RemoveHandler(PopupOpenedEvent, value); }
        }

        /// <summary>
        /// Raised when a click is about to open the popup, before its content is shown.
        /// </summary>
        public event CancelRoutedEventHandler PopupOpening
        {
            add { AddHandler(PopupOpeningEvent, value); }
            remove { RemoveHandler(PopupOpeningEvent, value); }
        }

        /// <summary>
        /// The logical children: the content and the popup.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                var baseChildren = base.LogicalChildren;
                if (baseChildren != null)
                {
                    while (baseChildren.MoveNext())
                        children.Add(baseChildren.Current);
                }
                children.Add(m_popup);
                return children.GetEnumerator();
            }
        }

        /// <summary>
        /// Runs the click, then opens or closes the popup; before opening it raises
        /// <see cref="PopupOpening"/>.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            if (!IsPopupOpen)
                RaiseEvent(new CancelRoutedEventArgs { RoutedEvent = PopupOpeningEvent, Source = this });
            SetCurrentValue(IsPopupOpenProperty, !IsPopupOpen);
        }

        private static void OnPopupContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PopupButton)d;
            var element = e.NewValue as UIElement;
            if (element == null && e.NewValue != null)
                element = new ContentPresenter { Content = e.NewValue };
            button.m_popup.Child = element;
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var button = (PopupButton)d;
                button.RaiseEvent(new RoutedEventArgs(PopupOpenedEvent, button));
            }
        }
    }
}
