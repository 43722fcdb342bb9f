using System;

namespace BoardServerInterface.ServerActions
{
    /// <summary>
    /// The origin of a request that changes the selection: the server applies the answer to the
    /// filters of that screen.
    /// </summary>
    public class ActionSource
    {
        /// <summary>
        /// Creates the origin of a request.
        /// </summary>
        /// <param name="contextType">The kind of object that makes the request.</param>
        /// <param name="ownerScreen">The screen the request belongs to.</param>
        public ActionSource(ContextType contextType, Guid ownerScreen)
        {
            ContextType = contextType;
            OwnerScreen = ownerScreen;
        }

        /// <summary>
        /// Gets the kind of object that makes the request.
        /// </summary>
        public ContextType ContextType { get; private set; }

        /// <summary>
        /// Gets the screen the request belongs to.
        /// </summary>
        public Guid OwnerScreen { get; private set; }
    }
}
