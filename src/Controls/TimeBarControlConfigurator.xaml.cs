/*
 * Code-behind for a ribbon panel that edits time bar settings on the objects held in ReferenceObjs
 * by the base class. Values are read and written through ConfigurationControlUtilities by property
 * name. The color commands act on whichever part SelectedProperty names, mapped to a property name
 * by TimeBarConfigurationProperties, and ReferenceObjsIsChanged tells bindings to reread the
 * values derived from the referenced objects.
 */
#region Usings

using System;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BoardBaseClasses;
using ActiproSoftware.Windows.Controls.Ribbon;

#endregion

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TimeBarControlConfigurator.xaml
    /// </summary>
    public partial class TimeBarControlConfigurator : BoardRibbonConfigurationControl
    {
        private TimeBarPropertiesEnum _selectedProperty;

        public TimeBarControlConfigurator()
        {
           
            InitializeComponent();
        }

        internal Screen OwnerScreenObj
        {
            get
            {
                // Resolves the screen from the first referenced object only, so it throws when
                // ReferenceObjs is empty, which is why IsDbEnabled checks the list first.
                return BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen);
            }
        }

        public bool IsDbEnabled
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                {
                    return false;
                }

                // && binds tighter than ||, so the database can be chosen on viewer screens that
                // are not synchronized, or on any Wz screen.
                return OwnerScreenObj.ScreenType == ScreenType.Viewer && !OwnerScreenObj.IsSynchronized ||
                       OwnerScreenObj.ScreenType == ScreenType.Wz;
            }
        }

        public string SelectedDb
        {
            get
            {
                if (ReferenceObjs == null || ReferenceObjs.Count == 0)
                    return null;
                
                // The as cast yields null when the shared value is missing or is not a string.
                return
                    ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
                
            }

            set
            {
                ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);


                NotifyPropertyChanged("SelectedDb");
            }
        }
        #region ShowInactive ICommand

        private void ShowInactiveCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowInactive", this, e);
        }

        private void ShowInactiveExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowInactive", this, e);
        }

        #endregion
        #region Apply ICommand

        public TimeBarPropertiesEnum SelectedProperty
        {
            get
            {
                return _selectedProperty;
            }

            set
            {
                _selectedProperty = value;
                NotifyPropertyChanged("SelectedProperty");
            }
        }


        private void ApplyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enablement is judged for the property mapped from the current part, so changing
            // SelectedProperty changes which setting this command checks.
            ConfigurationControlUtilities.ManageCanExecute(
                TimeBarConfigurationProperties.FromEnumToProperty(_selectedProperty), this, e);
        }

        private void ApplyBrushExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute(
                TimeBarConfigurationProperties.FromEnumToProperty(_selectedProperty), this, e);
        }

        private void ApplyDefaultBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute(
                TimeBarConfigurationProperties.FromEnumToProperty(_selectedProperty), this, e);
        }

        private void ApplyDefaultBrushExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var property = TimeBarConfigurationProperties.FromEnumToProperty(_selectedProperty);
            // A null parameter leaves the setting as it is.
            if (e.Parameter == null) 
                return;
            Brush newValue;
            // The new brush depends on the parameter type: a brush value is used directly, an
            // object value is cast to Brush (InvalidCastException if it holds something else), and
            // a checkable parameter restores the default brush of the selected part; any other
            // type throws NotSupportedException.
            if (e.Parameter is BrushValueCommandParameter)
            {
                newValue = ((BrushValueCommandParameter)e.Parameter).Value;
            }
            else if (e.Parameter is ObjectValueCommandParameter)
            {
                newValue = (Brush) ((ObjectValueCommandParameter)e.Parameter).UpdatedValue;
            }
            else if (e.Parameter is CheckableCommandParameter)
            {
                newValue = TimeBarConfigurationProperties.GetDefaultBrush(_selectedProperty);
            }
            else throw new NotSupportedException();

            ConfigurationControlUtilities.SetCommonValue(property, newValue,
                                                         this);
        }



        #endregion

        public override void ReferenceObjsIsChanged()
        {
            // Base handling runs first so ReferenceObjs is current; IsDbEnabled and SelectedDb
            // have no backing field and are computed from it, so bindings must be told to read
            // them again.
            base.ReferenceObjsIsChanged();
            NotifyPropertyChanged("IsDbEnabled");
            NotifyPropertyChanged("SelectedDb");
        }
    }
}
