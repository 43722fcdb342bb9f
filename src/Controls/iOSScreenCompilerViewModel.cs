/*
 * Compiles the currently open mobile screen for iOS and shows the resulting compiler errors as a
 * sorted list of row view models. Compilation runs from CompileCommand or whenever a
 * ScreenCompileMessage arrives on the default Messenger. In the message case, the raw error list
 * is written back into the message for the sender. Each row can fix its own error and then
 * broadcasts that message, so the list recompiles. Selecting a row switches to design mode if
 * needed and selects the offending control.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace BoardToolbox.Controls
{
    public class iOSScreenCompilerViewModel : ViewModelBase
    {
        private List<iOSCompilerErrorViewModel> _errors;
        private iOSCompilerErrorViewModel _selectedError;

        public RelayCommand CompileCommand { get; private set; }
        public RelayCommand FixAllCommand { get; private set; }
        /// <summary>
        /// The setter is private, so only a compile replaces the list, and the grid rebinds through
        /// the raised change.
        /// </summary>
        public List<iOSCompilerErrorViewModel> Errors
        {
            get { return _errors; }
            private set
            {
                _errors = value;
                RaisePropertyChanged("Errors");
            }
        }
        /// <summary>
        /// A non-null selection immediately jumps to the error's control in the designer, as a side
        /// effect of binding.
        /// </summary>
        public iOSCompilerErrorViewModel SelectedError
        {
            get { return _selectedError; }
            set
            {
                _selectedError = value;
                if (value != null)
                    value.SelectMyControl();
                RaisePropertyChanged("SelectedError");
            }
        }

        public iOSScreenCompilerViewModel()
        {
            CompileCommand = new RelayCommand(() => CompileScreen());
            FixAllCommand = new RelayCommand(FixAll);
            // The handler runs on Send, so the sender can read m.Errors as soon as Send returns.
            Messenger.Default.Register<ViewModelUtils.ScreenCompileMessage>(this,
                m =>
                {
                    m.Errors = CompileScreen();
                });
        }

        private void FixAll()
        {
            // Errors is read once, so ForEach keeps walking the old list. Each fix triggers a
            // recompile that assigns a new list, so n errors cause n recompiles.
            Errors.ForEach(x => x.FixCommand.Execute(null));
        }

        private List<CompilerError> CompileScreen()
        {
            // Selection and rows are cleared first, so stale errors vanish even when no compile
            // happens.
            SelectedError = null;
            Errors = new List<iOSCompilerErrorViewModel>();
            var errors = new List<CompilerError>();
            // Without a screen, without a capsule, or with a non-mobile capsule, an empty list is
            // returned and shown.
            if (BoardContext.Current.CurrentScreen != null && BoardContext.Current.CurrentCapsule != null && BoardContext.Current.CurrentCapsule.IsMobile)
            {
                errors = iOSCompiler.CompileScreen(BoardContext.Current.CurrentCapsule, BoardContext.Current.CurrentScreen);

                // Rows are ordered by ErrorType descending.
                Errors = errors.Select(x => new iOSCompilerErrorViewModel(x))
                    .OrderByDescending(x => x.Error.ErrorType).ToList();
            }
            return errors;
        }
    }

    public class iOSCompilerErrorViewModel : ViewModelBase
    {
        private readonly CompilerError _error;

        public RelayCommand FixCommand { get; private set; }
        public CompilerError Error
        {
            get { return _error; }
        }

        /// <summary>
        /// The CriticalError flag takes priority over ErrorType. Success and any unlisted type
        /// share the same image.
        /// </summary>
        public string ErrorIcon
        {
            get
            {
                if (_error.CriticalError)
                    return @"pack://application:,,,/BoardToolbox;component/iOS/Images/Alert_r_12px.png";
                switch (_error.ErrorType)
                {
                    case CompilerErrorType.Success:
                        return @"pack://application:,,,/BoardToolbox;component/iOS/Images/Alert_b_12px.png";
                    case CompilerErrorType.Message:
                        return @"pack://application:,,,/BoardToolbox;component/iOS/Images/Alert_g_12px.png";
                    case CompilerErrorType.Warning:
                        return @"pack://application:,,,/BoardToolbox;component/iOS/Images/Alert_y_12px.png";
                    default:
                        return @"pack://application:,,,/BoardToolbox;component/iOS/Images/Alert_b_12px.png";
                }
            }
        }
        public Visibility FixVisibility
        {
            get
            {
                // Hidden rather than Collapsed keeps the button's space, so rows stay aligned.
                if (!Error.CanFix)
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
        }

        public iOSCompilerErrorViewModel(CompilerError error)
        {
            _error = error;
            FixCommand = new RelayCommand(Fix);
        }

        private void Fix()
        {
            _error.Fix();
            // Broadcasting the compile message makes the screen view model rebuild the whole list
            // after the fix.
            Messenger.Default.Send(new ViewModelUtils.ScreenCompileMessage());
        }

        public void SelectMyControl()
        {
            // Returns silently unless the control, its owner screen and that screen's designer all
            // exist.
            if (_error.Control == null || _error.Control.OwnerScreenObj == null || _error.Control.OwnerScreenObj.PageDesigner == null)
                return;

            //Check Design Mode
            if (!BoardContext.Current.IsDesignMode)
            {
                WorkspaceCommands.DesignMode.Execute(null, BoardContext.Current.MainWindow);
            }
            // Rechecked because running the DesignMode command does not guarantee the switch
            // happened.
            if (BoardContext.Current.IsDesignMode)
            {
                _error.Control.OwnerScreenObj.PageDesigner.SelectControl(_error.Control as UIElement);
            }
        }
    }
}
