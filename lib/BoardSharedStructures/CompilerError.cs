using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A problem the screen compiler found on a control: how serious it is, what it says, and
    /// optionally how to fix it.
    /// </summary>
    public class CompilerError
    {
        private readonly Action _fix;

        /// <summary>
        /// Creates a problem that cannot be fixed automatically.
        /// </summary>
        public CompilerError(IBoardToolboxControl control, CompilerErrorType errorType, bool criticalError, string message)
            : this(control, errorType, criticalError, message, null)
        {
        }

        /// <summary>
        /// Creates a problem with the action that fixes it.
        /// </summary>
        public CompilerError(IBoardToolboxControl control, CompilerErrorType errorType, bool criticalError, string message, Action fix)
        {
            Control = control;
            ErrorType = errorType;
            CriticalError = criticalError;
            Message = message;
            _fix = fix;
        }

        /// <summary>
        /// The control in error; null for a problem of the whole screen.
        /// </summary>
        public IBoardToolboxControl Control { get; private set; }

        /// <summary>
        /// How serious the problem is.
        /// </summary>
        public CompilerErrorType ErrorType { get; private set; }

        /// <summary>
        /// The screen cannot be published while the problem remains.
        /// </summary>
        public bool CriticalError { get; private set; }

        /// <summary>
        /// The description of the problem.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The problem can be fixed automatically.
        /// </summary>
        public bool CanFix
        {
            get { return _fix != null; }
        }

        /// <summary>
        /// Fixes the problem; does nothing when it cannot be fixed automatically.
        /// </summary>
        public void Fix()
        {
            if (_fix != null)
            {
                _fix();
            }
        }
    }
}
