using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Xml.Serialization;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardBaseClasses
{
    /// <summary>
    /// Root of every toolbox control: its identity, the screen that owns it, its configuration and
    /// the configuration panels that edit it, and the visual effects that the configuration turns on
    /// and off (transparency, drop shadow, rotation).
    /// </summary>
    public class BoardBaseControl : UserControl, INotifyPropertyChanged, IDisposable
    {
        private Guid m_ID = Guid.NewGuid();
        private Guid m_OwnerScreen = Guid.Empty;
        private ControlConfigurationProperties m_ConfigurationProperties = new ControlConfigurationProperties();
        private List<FormattingObject> m_FormattingObject = new List<FormattingObject>();
        private BoardConfigurationControlCollection m_RibbonConfigurationControls;
        private BoardConfigurationControlCollection m_WindowConfigurationControls;

        /// <summary>
        /// Raised when a property of the control changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the given property.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The identity of the control in its screen; a new control gets a new one, and so does a
        /// control given the empty identity (a pasted copy).
        /// </summary>
        public virtual Guid ID
        {
            get { return m_ID; }
            set
            {
                m_ID = value == Guid.Empty ? Guid.NewGuid() : value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// The identity of the screen that holds the control.
        /// </summary>
        public virtual Guid OwnerScreen
        {
            get { return m_OwnerScreen; }
            set
            {
                m_OwnerScreen = value;
                NotifyPropertyChanged("OwnerScreen");
            }
        }

        /// <summary>
        /// The screen that holds the control, looked up in the running context; null when the
        /// screen is not open.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Screen OwnerScreenObj
        {
            get { return BoardContext.Current.GetScreen(OwnerScreen); }
        }

        /// <summary>
        /// The selection that the owner screen currently applies; null when the screen is not open.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ClientFilters CurrentScreenFilters
        {
            get
            {
                var screen = OwnerScreenObj;
                return screen == null ? null : screen.Filters;
            }
        }

        /// <summary>
        /// The settings of the control; never null.
        /// </summary>
        public virtual ControlConfigurationProperties ConfigurationProperties
        {
            get { return m_ConfigurationProperties; }
            set
            {
                m_ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        /// <summary>
        /// The parts of the control that can be formatted one by one (title, axes, ...); empty when
        /// the control is formatted as a whole.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual List<FormattingObject> FormattingObject
        {
            get { return m_FormattingObject; }
            set { m_FormattingObject = value ?? new List<FormattingObject>(); }
        }

        /// <summary>
        /// The panels that the ribbon shows for the control, built on first use by
        /// <see cref="AddDefaultConfigurationControls"/>.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (m_RibbonConfigurationControls == null)
                {
                    m_RibbonConfigurationControls = new BoardConfigurationControlCollection();
                    AddDefaultConfigurationControls(m_RibbonConfigurationControls);
                }
                return m_RibbonConfigurationControls;
            }
        }

        /// <summary>
        /// The pages that the configuration window shows for the control, built on first use by
        /// <see cref="AddDefaultWindowsConfigurationControls"/>.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (m_WindowConfigurationControls == null)
                {
                    m_WindowConfigurationControls = new BoardConfigurationControlCollection();
                    AddDefaultWindowsConfigurationControls(m_WindowConfigurationControls);
                }
                return m_WindowConfigurationControls;
            }
        }

        /// <summary>
        /// Adds the ribbon panels that every control of the kind has; the base control has none.
        /// </summary>
        protected virtual void AddDefaultConfigurationControls(BoardConfigurationControlCollection list)
        {
        }

        /// <summary>
        /// Adds the window pages that every control of the kind has; the base control has none.
        /// </summary>
        protected virtual void AddDefaultWindowsConfigurationControls(BoardConfigurationControlCollection list)
        {
        }

        /// <summary>
        /// A binding that shows an element (a menu item, a button) only while the screens are
        /// being designed: <see cref="Utils.EditModeMenuItemBinding"/>.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Binding EditModeMenuItemBinding
        {
            get { return Utils.EditModeMenuItemBinding; }
        }

        /// <summary>
        /// A binding that shows an element only while the screens are being used, not designed.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Binding UserModeMenuItemBinding
        {
            get
            {
                return new Binding("IsDesignMode")
                {
                    Source = EditModeState.Current,
                    Converter = new UserModeVisibilityConverter()
                };
            }
        }

        /// <summary>
        /// Leaves the control's XAML content out of its XAML: the control builds it again. The
        /// controls that a container holds are written through its own list.
        /// </summary>
        public override bool ShouldSerializeContent()
        {
            return false;
        }

        /// <summary>
        /// Leaves the control's own resources out of its XAML: the control builds them again when
        /// it is read back, and the written ones would be added a second time.
        /// </summary>
        public bool ShouldSerializeResources(XamlDesignerSerializationManager manager)
        {
            return false;
        }

        /// <summary>
        /// Leaves the name, the context menu and the tooltip out of the control's XAML: two copies
        /// of a control whose root is named could not be pasted together, the control builds its
        /// menu, with the menu's handlers, itself, and it binds its tooltip to its settings.
        /// </summary>
        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            return dp != NameProperty && dp != ContextMenuProperty && dp != ToolTipProperty && base.ShouldSerializeProperty(dp);
        }

        /// <summary>
        /// Binds the size of the control to the size in its settings, both ways, so that resizing
        /// the control on the page changes its settings.
        /// </summary>
        public virtual void CreateBaseBinding()
        {
            SetBinding(WidthProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("ConfigurationProperties.Width"),
                Mode = BindingMode.TwoWay
            });
            SetBinding(HeightProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("ConfigurationProperties.Height"),
                Mode = BindingMode.TwoWay
            });
        }

        /// <summary>
        /// Binds the control to its settings once it is initialized (see <see cref="CreateBaseBinding"/>).
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            CreateBaseBinding();
        }

        /// <summary>
        /// Adapts the inner parts of the control after the screen has been scaled by the given
        /// ratios. The base control has no inner parts; controls that have some override this.
        /// </summary>
        public virtual void AdjustInternalRatio(double widthRatio, double heightRatio)
        {
        }

        /// <summary>
        /// Removes a child control. The base control holds no children; containers override this.
        /// </summary>
        public virtual void RemoveControl(UIElement ctrl)
        {
        }

        /// <summary>
        /// Brings a child control forward. The base control holds no children; containers override
        /// this.
        /// </summary>
        public virtual void ActivateControl(FrameworkElement control)
        {
        }

        #region Visual effects

        /// <summary>
        /// Makes the control as opaque as the transparency of its settings says, following later
        /// changes of that value.
        /// </summary>
        public void ActivateTransparencyFX()
        {
            SetBinding(OpacityProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("ConfigurationProperties.TransparencyAlpha"),
                Converter = new PercentToOpacityConverter()
            });
        }

        /// <summary>
        /// Makes the control fully opaque again.
        /// </summary>
        public void DeactivateTransparencyFX()
        {
            BindingOperations.ClearBinding(this, OpacityProperty);
            Opacity = 1.0;
        }

        /// <summary>
        /// Gives the control a drop shadow.
        /// </summary>
        public void ActivateDropShadow()
        {
            Effect = new DropShadowEffect
            {
                Color = Colors.Black,
                Opacity = 0.5,
                ShadowDepth = 5,
                BlurRadius = 5
            };
        }

        /// <summary>
        /// Removes the drop shadow of the control.
        /// </summary>
        public void DeactivateDropShadow()
        {
            Effect = null;
        }

        /// <summary>
        /// The angle, in degrees, by which the control is rotated; 0 when it is not.
        /// </summary>
        public double GetActiveRotation()
        {
            var rotation = RenderTransform as RotateTransform;
            return rotation == null ? 0 : rotation.Angle;
        }

        /// <summary>
        /// Rotates the control around its centre by the given angle in degrees; 0 removes the
        /// rotation.
        /// </summary>
        public void ActivateRotation(double angle)
        {
            if (angle == 0)
            {
                RenderTransform = Transform.Identity;
                return;
            }
            RenderTransformOrigin = new Point(0.5, 0.5);
            RenderTransform = new RotateTransform(angle);
        }

        #endregion

        /// <summary>
        /// Releases the configuration panels built for the control and the bindings of the control.
        /// </summary>
        public virtual void Dispose()
        {
            DisposePanels(m_RibbonConfigurationControls);
            DisposePanels(m_WindowConfigurationControls);
            m_RibbonConfigurationControls = null;
            m_WindowConfigurationControls = null;
            BindingOperations.ClearAllBindings(this);
        }

        private static void DisposePanels(BoardConfigurationControlCollection panels)
        {
            if (panels == null)
                return;
            foreach (var panel in panels)
            {
                var disposable = panel as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        /// <summary>
        /// Turns a transparency in percent (0 to 100) into an opacity (0 to 1).
        /// </summary>
        private class PercentToOpacityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (!(value is double))
                    return 1.0;
                return Math.Max(0, Math.Min(100, (double)value)) / 100.0;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Shows an element only while the screens are not being designed.
        /// </summary>
        private class UserModeVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is bool && (bool)value ? Visibility.Collapsed : Visibility.Visible;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Binding.DoNothing;
            }
        }
    }
}
