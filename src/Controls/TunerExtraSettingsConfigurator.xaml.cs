/*
 * A ribbon configuration panel whose routed-command handlers open a trigger dialog for the first
 * pager among the referenced objects and toggle three display options. Each display option is a
 * CanExecute/Execute pair that passes a fixed property name and this panel to
 * ConfigurationControlUtilities. The three pairs therefore behave alike and differ only in that
 * name.
 */
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using LayoutAnalysis;
using Microsoft.Win32;
using MoreLinq;
using Procedures;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for TunerExtraSettingsConfigurator.xaml
    /// </summary>
    public partial class TunerExtraSettingsConfigurator : BoardRibbonConfigurationControl
    {
        public TunerExtraSettingsConfigurator()
            : base()
        {
            this.InitializeComponent();
        }

        public void ConfigureTriggersCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is always enabled, even when no referenced object implements
            // IPagerWithTrigger; Execute then does nothing.
            e.CanExecute = true;
        }

        public void ConfigureTriggersExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Runs only if ReferenceObjs holds at least one IPagerWithTrigger; if there are
            // several, only the first is configured.
            if (
                this.ReferenceObjs != null &&
                this.ReferenceObjs.OfType<IPagerWithTrigger>().Count() > 0
                )
            {
                var pagerWithTrigger = this.ReferenceObjs.OfType<IPagerWithTrigger>().First();
                BoardWindows.BoardProcedures.PagerTriggerControl pd =  new BoardWindows.BoardProcedures.PagerTriggerControl(pagerWithTrigger);
                BoardModalWindow modalWin = new BoardModalWindow(pd, pd.OKButton, pd.CancelButton);
                modalWin.Title = "Pager Trigger".Me();
                // The pager's procedure is assigned only in this handler and only on OK, so
                // closing through any other button leaves it unchanged.
                modalWin.WindowClosed += delegate(object sender1, DialogCloseEventArgs e1)
                {
                    if (e1.ClickedClosingButton == pd.OKButton)
                    {
                        pagerWithTrigger.OnSelectCoreProcedure = pd.TempOnSelectProcedure;
                    }
                };
                // The close handler is attached before the dialog is shown, so the closing click
                // is caught.
                modalWin.ShowDialog();
              }
        }

        // SHOW BOARD DATABASE -------------------------
        public void ShowDatabaseCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // ShowDbName is this pair's property name; the entity pair uses ShowEntityName, which
            // the tuner configuration turns on by default.
            ConfigurationControlUtilities.ManageCanExecute("ShowDbName", this, e);
        }

        public void ShowDatabaseExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowDbName", this, e);
        }

        
        // SHOW CUBE NAME ----------------------
        public void ShowEntityCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowEntityName", this, e);
        }

        public void ShowEntityExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowEntityName", this, e);
        }

        // SHOW NAVIGATION ----------------------
        public void ShowNavigationCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ShowNavigation", this, e);
        }

        public void ShowNavigationExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowNavigation", this, e);
        }
    }
}
