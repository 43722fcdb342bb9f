/*
 * Drives the ribbon that configures cockpit controls, offering a category-grouped gallery of gauge
 * previews and routing ribbon commands to the selected controls in ReferenceObjs. Most handlers
 * pass a property name to ConfigurationControlUtilities' ManageCanExecute/ManageExecute pair. A
 * few act on cockpits directly: the alert reverse toggle, gauge arrangement, the
 * Standard4/Standard5 scale check and gauge type selection. CockpitPreview items render a gauge
 * snapshot whenever GaugeType, Width or Height is set and raise PropertyChanged so the gallery
 * shows the new image.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures.BoardBaseClasses;
using BoardUtilities;
using BoardClientLibrary;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using System.ComponentModel;

using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using BoardSharedStructures;
using System.Windows.Input;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for CockpitConfigurator.xaml
    /// </summary>
    public partial class CockpitConfigurator : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Static, so the previews and their snapshots are built once for the type and shared by
        /// every configurator. In each initializer GaugeType is set before Width and Height, which
        /// are still 0 rather than NaN, so a snapshot is rendered at 0x0, then at Width x 0, then
        /// at Width x Height; only the last is kept. Each GaugeType string must match a
        /// BoardUtilities.GaugeType name exactly, or Enum.Parse throws during type initialization.
        /// </summary>
        private static CockpitPreview[] arrPreviews = new[] 
                                { 
                                    new CockpitPreview() { Category = "Circular", GaugeType="Standard", Width=100, Height=100 },
                                    new CockpitPreview() { Category = "Circular", GaugeType="Standard2", Width=100, Height=100 },
                                    new CockpitPreview() { Category = "Circular", GaugeType="Standard3", Width=100, Height=100  },
                                    new CockpitPreview() { Category = "Circular", GaugeType="Circular1", Width=100, Height=100  },
                                    new CockpitPreview() { Category = "Circular", GaugeType="Circular2", Width=100, Height=100  },

                                    new CockpitPreview() { Category = "Half", GaugeType="Half1", Width=90, Height=85  },
                                    new CockpitPreview() { Category = "Half", GaugeType="Half2", Width=90, Height=85  },
                                    new CockpitPreview() { Category = "Half", GaugeType="Half3", Width=90, Height=85  },
				                    new CockpitPreview() { Category = "Half", GaugeType="Half4", Width=90, Height=85  },
				                    new CockpitPreview() { Category = "Half", GaugeType="Half5", Width=90, Height=85  },
                                    new CockpitPreview() { Category = "Half", GaugeType="Standard4", Width=90, Height=85  },
				                    new CockpitPreview() { Category = "Half", GaugeType="Standard5", Width=90, Height=85  },

                                    new CockpitPreview() { Category = "Horizontal", GaugeType="Horizontal2", Width=90, Height=85  },
                                    new CockpitPreview() { Category = "Horizontal", GaugeType="Horizontal", Width=90, Height=85  },


                                    new CockpitPreview() { Category = "Vertical", GaugeType="Vertical2", Width=90, Height=85  },
                                    new CockpitPreview() { Category = "Vertical", GaugeType="Vertical", Width=90, Height=85  },

                                    new CockpitPreview() { Category = "Alert", GaugeType="Rectangle", Width=30, Height=30  },
                                    new CockpitPreview() { Category = "Alert", GaugeType="Circle", Width=30, Height=30  },
                                 };

        public CockpitConfigurator() : base()
        {
            InitializeComponent();

            // The gallery groups these items by the attached value that each
            // CockpitPreview.Category setter stores in PopupGallery.CategoryProperty.
            this.previewGallery.CategorizedItemsSource = arrPreviews;

            // Execute and can-execute both use the "EnableAlertsDesaturation" key, so the checkbox
            // state and the stored value stay on the same property.
            CommandBindings.Add(new CommandBinding(CockpitControlCommands.EnableAlertsDesaturation, delegate(object sender, ExecutedRoutedEventArgs e) 
            {
                ToggleCheckboxAndRefresh(e, "EnableAlertsDesaturation");
            },
                    delegate(object sender, CanExecuteRoutedEventArgs args)
                    {
                        ConfigurationControlUtilities.ManageCanExecute("EnableAlertsDesaturation", this, args);
                    }));
        }

        /// <summary>
        /// ManageExecute runs first so the new property value is stored before the cockpits
        /// re-layout. Only CockpitControl instances in ReferenceObjs are refreshed, each with
        /// LayoutModified and then LayoutResult.
        /// </summary>
        private void ToggleCheckboxAndRefresh(ExecutedRoutedEventArgs e, string propertyName)
        {
            ConfigurationControlUtilities.ManageExecute(propertyName, this, e);
            foreach (CockpitControl control in ReferenceObjs.OfType<CockpitControl>())
            {
                control.LayoutModified();
                control.LayoutResult();
            }
        }

        /// <summary>
        /// The command is enabled as soon as the first cockpit whose CockpitLayout has a non-null
        /// CockpitCube is found, and the loop then stops. If ReferenceObjs, the args or the
        /// parameter is null, CanExecute is set to false; if no cockpit qualifies, CanExecute is
        /// left unchanged.
        /// </summary>
        public void ReverseCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs != null && e != null && e.Parameter != null)
            {
                foreach (CockpitControl cockpit in ReferenceObjs.OfType<CockpitControl>())
                {
                    if (cockpit != null && cockpit.Layout != null && ((CockpitLayout)cockpit.Layout).CockpitCube != null)
                    {
                        if (e.Parameter is CheckableCommandParameter)
                        {
                            CheckableCommandParameter p = (CheckableCommandParameter)e.Parameter;
                            // The checkbox mirrors only the first qualifying cockpit's
                            // ReverseAlert, even when several cockpits are selected.
                            p.IsChecked = ((CockpitLayout)cockpit.Layout).CockpitCube.ReverseAlert;
                            p.Handled = true;
                        }

                        e.CanExecute = true;
                        break;
                    }
                }
            }
            else
                e.CanExecute = false;
        }

        /// <summary>
        /// Every qualifying cockpit gets the negation of the parameter's IsChecked, with null read
        /// as false. For example, IsChecked true stores ReverseAlert false, while false or null
        /// stores true. Only LayoutResult is called afterwards, without LayoutModified.
        /// </summary>
        public void ReverseCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CheckableCommandParameter)
            {
                bool isText = ((CheckableCommandParameter)e.Parameter).IsChecked ?? false;
                // As in the CanExecute check, cockpits whose Layout or CockpitCube is null are
                // skipped.
                foreach (CockpitControl cockpit in ReferenceObjs.OfType<CockpitControl>())
                {
                    var cockpitLayout = cockpit.Layout as CockpitLayout;
                    if (cockpitLayout == null || cockpitLayout.CockpitCube == null)
                        continue;
                    cockpitLayout.CockpitCube.ReverseAlert = !isText;
                    cockpit.LayoutResult();
                }
            }
            ((CheckableCommandParameter)e.Parameter).Handled = true;
        }

        /// <summary>
        /// This pair and the ones below delegate entirely to ConfigurationControlUtilities, keyed
        /// by the property name passed in.
        /// </summary>
        public void AutoArrangeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AutoArrange", this, e);
        }
        public void AutoArrangeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("AutoArrange", this, e);
        }
        public void GaugeSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("GaugeSize", this, e);
        }
        public void GaugeSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("GaugeSize", this, e);
        }

        public void GaugeTypeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("GaugeType", this, e);
        }

        /// <summary>
        /// The parameter must be an ObjectValueCommandParameter wrapping the CockpitPreview picked
        /// in the gallery, or the casts throw. That preview's GaugeType string is applied to all
        /// referenced controls through SetCommonValue.
        /// </summary>
        public void GaugeTypeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            ConfigurationControlUtilities.SetCommonValue("GaugeType", ((CockpitPreview)((ObjectValueCommandParameter)e.Parameter).Value).GaugeType, this);
        }

        public void KeepRatioCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("KeepRatio", this, e);
        }
        public void KeepRatioCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("KeepRatio", this, e);
        }
        public void SameSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("SameSize", this, e);
        }
        public void SameSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SameSize", this, e);
        }
        /// <summary>
        /// Starts disabled and turns enabled if any selected cockpit uses GaugeType.Standard4 or
        /// Standard5; other cockpits never switch it back off. With no references, or none of those
        /// types, it stays false.
        /// </summary>
        public void ScaleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (ReferenceObjs != null && ReferenceObjs.Count() > 0)
            {
                foreach (CockpitControl cockpit in ReferenceObjs.OfType<CockpitControl>())
                {
                    if (cockpit.GaugeName == GaugeType.Standard4 || cockpit.GaugeName == GaugeType.Standard5)
                        e.CanExecute = true;
                }
            }
        }

        public void ScaleMaxCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ScaleMax", this, e);
        }

        /// <summary>
        /// Unlike ScaleCanExecute, the minimum uses the generic property check.
        /// </summary>
        public void ScaleMinCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ScaleMin", this, e);
        }

        public void ScaleMinCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ScaleMin", this, e);
        }

        /// <summary>
        /// Always enabled, even with nothing selected; the execute handler then does nothing.
        /// </summary>
        public void ArrangeCockpitsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        /// <summary>
        /// CockpitPositions is cleared before ArrangeGauges(true), so stored positions do not feed
        /// into the new arrangement. Controls that are not CockpitControl are skipped.
        /// </summary>
        public void ArrangeCockpitsCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (ReferenceObjs != null && ReferenceObjs.Count > 0)
            {
                foreach (BoardBaseControl bbc in ReferenceObjs)
                {
                    if (bbc is CockpitControl)
                    {
                        ((CockpitControl)bbc).CockpitPositions = null;
                        ((CockpitControl)bbc).ArrangeGauges(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shares the "AutoArrange" key with AutoArrangeCanExecute/AutoArrangeCommandExecute, so
        /// both commands read and write the same setting.
        /// </summary>
        public void AutoArrangeCockpitsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("AutoArrange", this, e);
        }
        public void AutoArrangeCockpitsCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("AutoArrange", this, e);
        }

        /// <summary>
        /// Enabling and toggling both go through the "DisableBackgroundFilling" property name.
        /// </summary>
        private void DisableBackgroundFillingCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("DisableBackgroundFilling", this, e);
        }

        private void DisableBackgroundFillingCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("DisableBackgroundFilling", this, e);
        }

        /// <summary>
        /// Enabling and toggling both go through the "StretchCanvas" property name.
        /// </summary>
        private void StretchCanvasCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("StretchCanvas", this, e);
        }

        private void StretchCanvasCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("StretchCanvas", this, e);
        }
    }

#region CockpitPreview

    /// <summary>
    /// A gallery item for one gauge type. It derives from DependencyObject so it can hold the
    /// attached Category value, and it implements INotifyPropertyChanged so bindings see each
    /// regenerated Image and every size change.
    /// </summary>
    public class CockpitPreview : DependencyObject, INotifyPropertyChanged
    {
        private string m_strGauge;
        private GaugeType m_gaugeType;
        private BitmapSource m_image;
        private double m_width;
        private double m_height;

        /// <summary>
        /// Returns without rendering while Width or Height is NaN or no gauge name is set; a width
        /// or height of 0 is not skipped. The factory gauge is replaced by a plain green shape when
        /// it is a RectangleAlert or CircleAlert, so the preview shows a filled rectangle or
        /// ellipse instead of the alert control.
        /// </summary>
        private void GeneratePreview()
        {
            if (double.IsNaN(Width) || double.IsNaN(Height) || string.IsNullOrEmpty(m_strGauge))
                return;

            FrameworkElement element = GaugeFactory.CreateGaugeFromType(m_gaugeType);

            // Recreate Alerts

            if (element is RectangleAlert)
                element = new System.Windows.Shapes.Rectangle() { Fill = Brushes.Green };
            else if (element is CircleAlert)
                element = new System.Windows.Shapes.Ellipse() { Fill = Brushes.Green };

            // The size is applied after any alert replacement, so a substituted shape gets the
            // preview's dimensions too.
            element.Width = Width;
            element.Height = Height;
            m_image = element.GetBitmapImageSnapshot(95, 95);
            // Image has no setter, so this notification is the only way bindings learn of a new
            // snapshot.
            NotifyPropertyChanged("Image");
        }

        /// <summary>
        /// Write-only: the value is kept as the PopupGallery.CategoryProperty attached value, which
        /// is what the gallery reads for grouping.
        /// </summary>
        public string Category
        {
            set 
            { 
                SetValue(PopupGallery.CategoryProperty, value); 
            }
        }

        public string GaugeType
        {
            get { return m_strGauge; }
            set 
            { 
                // The raw string is stored before parsing, so it stays assigned even when
                // Enum.Parse throws for a null value or an unknown name.
                m_strGauge = value;
                m_gaugeType = (BoardUtilities.GaugeType)Enum.Parse(typeof(BoardUtilities.GaugeType), value);
                // Each new type triggers a fresh snapshot at the current Width and Height.
                GeneratePreview();
            }
        }

        public BitmapSource Image
        {
            get { return m_image; }
        }

        public double Width
        {
            get { return m_width; }
            // The preview is regenerated before Width is announced, so listeners reacting to the
            // change already find the new Image.
            set
            {
                m_width = value;
                GeneratePreview();
                NotifyPropertyChanged("Width");
            }
        }

        public double Height
        {
            get { return m_height; }
            set
            {
                m_height = value;
                GeneratePreview();
                NotifyPropertyChanged("Height");
            }
        }

        /// <summary>
        /// The attribute targets the event's compiler-generated backing field, keeping subscribers
        /// out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is subscribed, passing the given
        /// property name.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }

#endregion
}
