using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Sent when a data entry starts or ends on a screen; the controls of that screen stay
    /// disabled while the counter is above zero.
    /// </summary>
    public class DataEntryMessage : Message
    {
        /// <summary>
        /// Creates the message for a screen.
        /// </summary>
        /// <param name="ownerScreen">The screen the data entries run on.</param>
        /// <param name="activeDataEntryCounter">The number of data entries still running.</param>
        public DataEntryMessage(Guid ownerScreen, int activeDataEntryCounter)
        {
            OwnerScreen = ownerScreen;
            ActiveDataEntryCounter = activeDataEntryCounter;
        }

        /// <summary>
        /// Gets the screen the data entries run on.
        /// </summary>
        public Guid OwnerScreen { get; private set; }

        /// <summary>
        /// Gets the number of data entries still running.
        /// </summary>
        public int ActiveDataEntryCounter { get; private set; }
    }
}
