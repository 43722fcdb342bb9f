using System;
using System.ComponentModel;
using Procedures;

namespace BoardUtilities
{
    /// <summary>
    /// Settings of the controls that run an action when clicked (buttons, labels): which actions
    /// run, their targets, the confirmation asked and the passwords that protect them.
    /// </summary>
    [Serializable]
    public class BoardClickableControlConfigurationProperties : ControlConfigurationProperties
    {
        private string _caption = string.Empty;
        private bool _isActionScreen;
        private bool _isActionProcedure;
        private bool _isActionSaveATO;
        private bool _isActionUndoATO;
        private bool _isActionRefresh;
        private bool _isNavigateToUrl;
        private Guid _screen;
        private CoreProcedure _coreProcedure;
        private string _navigateUrl;
        private bool _isNavigateSelf;
        private bool _propagatePagers;
        private bool _propagateSelect;
        private string _confirmMessage;
        private string _comment;
        private StringList _password = new StringList();

        /// <summary>
        /// Text shown by the control (a capsule text, translated when shown).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                NotifyPropertyChanged("Caption");
            }
        }

        /// <summary>
        /// Whether a click opens a screen (<see cref="Screen"/>).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActionScreen
        {
            get { return _isActionScreen; }
            set
            {
                _isActionScreen = value;
                NotifyPropertyChanged("IsActionScreen");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// Whether a click runs a procedure (<see cref="CoreProcedure"/>).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActionProcedure
        {
            get { return _isActionProcedure; }
            set
            {
                _isActionProcedure = value;
                NotifyPropertyChanged("IsActionProcedure");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// Whether a click saves the data entry of the ATO container.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActionSaveATO
        {
            get { return _isActionSaveATO; }
            set
            {
                _isActionSaveATO = value;
                NotifyPropertyChanged("IsActionSaveATO");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// Whether a click undoes the data entry of the ATO container.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActionUndoATO
        {
            get { return _isActionUndoATO; }
            set
            {
                _isActionUndoATO = value;
                NotifyPropertyChanged("IsActionUndoATO");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// Whether a click refreshes the screen.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActionRefresh
        {
            get { return _isActionRefresh; }
            set
            {
                _isActionRefresh = value;
                NotifyPropertyChanged("IsActionRefresh");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// Whether a click opens <see cref="NavigateUrl"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsNavigateToUrl
        {
            get { return _isNavigateToUrl; }
            set
            {
                _isNavigateToUrl = value;
                NotifyPropertyChanged("IsNavigateToUrl");
                NotifyPropertyChanged("IsActionNone");
            }
        }

        /// <summary>
        /// The screen a click opens.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Guid Screen
        {
            get { return _screen; }
            set
            {
                _screen = value;
                NotifyPropertyChanged("Screen");
            }
        }

        /// <summary>
        /// The procedure a click runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CoreProcedure CoreProcedure
        {
            get { return _coreProcedure; }
            set
            {
                _coreProcedure = value;
                NotifyPropertyChanged("CoreProcedure");
            }
        }

        /// <summary>
        /// The address a click opens.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string NavigateUrl
        {
            get { return _navigateUrl; }
            set
            {
                _navigateUrl = value;
                NotifyPropertyChanged("NavigateUrl");
            }
        }

        /// <summary>
        /// Whether the address opens in place of the current view rather than in a new window.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsNavigateSelf
        {
            get { return _isNavigateSelf; }
            set
            {
                _isNavigateSelf = value;
                NotifyPropertyChanged("IsNavigateSelf");
            }
        }

        /// <summary>
        /// Whether the screen opened takes over the pagers of this one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PropagatePagers
        {
            get { return _propagatePagers; }
            set
            {
                _propagatePagers = value;
                NotifyPropertyChanged("PropagatePagers");
            }
        }

        /// <summary>
        /// Whether the screen opened takes over the selection of this one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool PropagateSelect
        {
            get { return _propagateSelect; }
            set
            {
                _propagateSelect = value;
                NotifyPropertyChanged("PropagateSelect");
            }
        }

        /// <summary>
        /// Question asked before the action runs; empty asks nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ConfirmMessage
        {
            get { return _confirmMessage; }
            set
            {
                _confirmMessage = value;
                NotifyPropertyChanged("ConfirmMessage");
            }
        }

        /// <summary>
        /// Text shown with the confirmation question or the password prompt.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Whether a click runs no action at all.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActionNone
        {
            get
            {
                return !IsActionScreen && !IsActionProcedure && !IsActionSaveATO && !IsActionUndoATO
                    && !IsActionRefresh && !IsNavigateToUrl;
            }
        }

        /// <summary>
        /// The passwords that protect the action, each stored encrypted; the encrypted empty
        /// text stands for "no password".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StringList Password
        {
            get { return _password; }
            set
            {
                _password = value ?? new StringList();
                NotifyPropertyChanged("Password");
            }
        }
    }
}
