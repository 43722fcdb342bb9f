/*
 * Supplies the data entry commands of the data view configuration ribbon. They act on the data
 * views held in ReferenceObjs. Insert New Member hands its work to ConfigurationControlUtilities
 * under the property name "CanInsertNewMember". Configure Triggers edits the on-open procedure in
 * a modal window seeded from the first data view. On OK it copies the result to every referenced
 * data view. Insert New Row opens a configuration window for the first data view with a layout,
 * then re-runs that view's layout.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using BoardSharedStructures;
using BoardWindows;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardSharedStructures.BoardBaseClasses;
using BoardWindows.BoardProcedures;
using BoardBaseClasses;
using BoardUILibrary;
using BoardToolbox.Controls;


namespace BoardToolbox
{
    /// <summary>
    /// DataEntry related options of the Board dataview configuration control
    /// </summary>
    public partial class DataViewDEOptions : BoardRibbonConfigurationControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataViewDEOptions"/> class.
        /// </summary>
        public DataViewDEOptions()
        {
            InitializeComponent();
            InitializeCommandBindings();
        }

        private void InitializeCommandBindings()
        {
            // Clearing first means a repeated call leaves exactly these three bindings instead of
            // duplicates.
            CommandBindings.Clear();
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.InsertNewMember, InsertNewMemberExecute, InsertNewMemberCanExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.ConfigureTriggers, ConfigureTriggersExecute, CanAlwaysExecute));
            CommandBindings.Add(new CommandBinding(DataViewControlCommands.InsertNewRow, InsertNewRowExecute, CanAlwaysExecute));
        }


        /// <summary>
        ///  Manages the can execute feature based on the Can<Affected Property> e.g. between being able to enter in NewMode.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
        private void InsertNewMemberCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enablement is delegated with the property name, so the command follows that shared
            // configuration flag.
            ConfigurationControlUtilities.ManageCanExecute("CanInsertNewMember", this, e);
        }

        private void InsertNewMemberExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("CanInsertNewMember", this, e);
        }

        private void ConfigureTriggersExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // The count check guards First below, which would throw on an empty sequence.
            if (ReferenceObjs != null && ReferenceObjs.OfType<IDataViewOptionsControl>().Count() > 0)
            {
                IDataViewOptionsControl referenceControl =
                    ReferenceObjs.OfType<IDataViewOptionsControl>().First();
                DataViewTriggerControl ctrl = new DataViewTriggerControl(
                    referenceControl.DataViewConfigurationProperties.OnOpenCoreProcedure);
                BoardModalWindow win = new BoardModalWindow(ctrl, ctrl.OKButton,
                                                            ctrl.CancelButton) {Title = Localize.Me("DataView Trigger")};
                win.WindowClosed +=
                    (sender1, e1) =>
                    {
                        // Cancel or any other closing button leaves every data view's procedure
                        // untouched.
                        if (e1.ClickedClosingButton == ctrl.OKButton)
                        {
                            // Update only if the okbutton has been clicked
                            foreach (IDataViewOptionsControl refObj in ReferenceObjs.OfType<IDataViewOptionsControl>())
                            {
                                // Every referenced data view receives the same procedure, so a
                                // multi-selection ends up sharing one trigger.
                                refObj.DataViewConfigurationProperties.OnOpenCoreProcedure = ctrl.TempOnOpenProcedure;
                            }
                        }
                    };
                win.ShowDialog();
            }
        }

        private void InsertNewRowExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (ReferenceObjs != null)
            {
                // Picks the first data view whose Layout is set; views without a layout are
                // skipped.
                IDataViewOptionsControl dataview =
                    ReferenceObjs.OfType<IDataViewOptionsControl>().Where(x => x.Layout != null).
                        FirstOrDefault();
                // The database must be listed as available before its data dictionary is
                // requested.
                if (dataview != null && BoardContext.Current.AvailableDatabases.Contains(dataview.Layout.CoreLayout.DatabaseName))
                {
                    DataDictionary dd =
                        BoardContext.Current.GetDataDictionary(dataview.Layout.CoreLayout.DatabaseName);
                    // The as-cast yields null for layouts that are not DataViewLayout, and in that
                    // case no window opens.
                    DataViewLayout layout = dataview.Layout as DataViewLayout;
                    if (dd != null && layout != null)
                    {
                        ConfigureInsertNewRowControl ctrl = new ConfigureInsertNewRowControl(layout, dd,
                                                                                             dataview.DataViewConfigurationProperties);
                        BoardModalWindow win = new BoardModalWindow(ctrl, ctrl.CloseButton)
                                                   {Title = Localize.Me("Insert New Rows")};
                        // The window has only a close button, so the layout is re-run on every
                        // close to show whatever row settings were changed.
                        win.WindowClosed += (param0, param1) =>
                            {
                                dataview.LayoutResult();
                            };
                        win.ShowDialog();
                    }
                }
            }
        }
    }
}
