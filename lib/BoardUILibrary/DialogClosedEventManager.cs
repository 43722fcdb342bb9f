using System;
using System.Windows;

namespace BoardUILibrary
{
    /// <summary>
    /// Delivers the <see cref="BoardModalWindow.WindowClosed"/> event to listeners that the window
    /// does not keep alive: a control that opened a dialog can be thrown away while the dialog is
    /// open. The listener receives the event through
    /// <see cref="IWeakEventListener.ReceiveWeakEvent"/>, with this manager's type.
    /// </summary>
    public class DialogClosedEventManager : WeakEventManager
    {
        private DialogClosedEventManager()
        {
        }

        /// <summary>
        /// Starts delivering the closing of the window to the listener.
        /// </summary>
        public static void AddListener(BoardModalWindow source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        private static DialogClosedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(DialogClosedEventManager);
                var manager = (DialogClosedEventManager)GetCurrentManager(managerType);
                if (manager == null)
                {
                    manager = new DialogClosedEventManager();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Starts listening to the window.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((BoardModalWindow)source).WindowClosed += OnWindowClosed;
        }

        /// <summary>
        /// Stops listening to the window.
        /// </summary>
        protected override void StopListening(object source)
        {
            ((BoardModalWindow)source).WindowClosed -= OnWindowClosed;
        }

        private void OnWindowClosed(object sender, DialogCloseEventArgs args)
        {
            DeliverEvent(sender, args);
        }
    }
}
