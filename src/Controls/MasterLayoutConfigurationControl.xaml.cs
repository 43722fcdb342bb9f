/*
 * Ribbon group that lets the user toggle the master layout flag on the referenced objects. The
 * constructor binds the shared MasterLayout command to two handlers. MasterLayoutCanExecute
 * enables the command only in design mode with referenced objects, and takes its checked state
 * from GetCommonMasterValue. MasterLayoutExecute flips the flag on the first IMasterLayout and
 * refreshes that object's screen. ReferenceObjs is the state all three members read.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardProcedures;
using BoardSharedStructures;
using BoardClientLibrary;
using BoardUtilities.Globalization;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using Microsoft.Win32;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for MasterLayoutConfigurationControl.xaml
    /// </summary>
    public partial class MasterLayoutConfigurationControl : BoardUtilities.BoardRibbonConfigurationControl
    {

        public MasterLayoutConfigurationControl()
        {
            InitializeComponent();

            //clear
            this.InitializeCommandBindings();
            // Replaces any existing variants with a single Large variant.
            this.Variants.Clear();
            this.Variants.Add(new GroupVariant(130, ActiproSoftware.Windows.Controls.Ribbon.Controls.VariantSize.Large));
        }

        /// <summary>
        /// Initialize the command bindings.
        /// </summary>
        private void InitializeCommandBindings()
        {
            this.CommandBindings.Clear();
            this.CommandBindings.Add(new CommandBinding(SharedControlCommands.MasterLayout, this.MasterLayoutExecute, this.MasterLayoutCanExecute));
            
        }

        public void MasterLayoutCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.ReferenceObjs.Count == 0 || !BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }

            ICheckableCommandParameter cp = e.Parameter as ICheckableCommandParameter;


            if (cp != null)
            {
				// Null means no referenced object implements IMasterLayout, so the command is
				// disabled and the checked state is left as it was.
				if (this.GetCommonMasterValue() == null)
				{
					e.CanExecute = false;
					cp.Handled = true;
					return; // do not change
				}

				e.CanExecute = true;
                // When the values are mixed the result is false, so a mix of master and non-master
                // objects shows unchecked.
                cp.IsChecked = (bool)this.GetCommonMasterValue();

                cp.Handled = true;
            }

        }

        public void MasterLayoutExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
            {
                return;
            }

            ICheckableCommandParameter param = e.Parameter as ICheckableCommandParameter;
            if (param == null)
                return;

            // Only the first IMasterLayout is toggled, even when several objects are referenced.
            IMasterLayout ml = this.ReferenceObjs.OfType<IMasterLayout>().FirstOrDefault();

            if (ml != null)
            {
                ml.IsMasterLayout = !ml.IsMasterLayout;

                // The layout object itself is passed as the target of the refresh command.
                ScreenEventArgs se = new ScreenEventArgs(ml.OwnerScreen);
                WorkspaceCommands.RefreshScreen.Execute(se, ml as IInputElement);
            }
        }

        protected object GetCommonMasterValue()
        {
            object com = null;
            // Example: values true, true give true; true, false return false at the second item;
            // no IMasterLayout items give null.
            foreach (IMasterLayout ml in ReferenceObjs.OfType<IMasterLayout>())
            {
				object val = ml.IsMasterLayout;

				if (com == null)
				{
					com = val;
				}

				if (!com.Equals(val))
				{
					return false;
				}
			}
            return com;
        }
    }
}
