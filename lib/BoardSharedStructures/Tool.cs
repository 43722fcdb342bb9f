using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A tool of the designer's toolbox, as the toolbox definition describes it.
    /// </summary>
    [Serializable]
    public class Tool
    {
        /// <summary>
        /// The name of the control the tool creates.
        /// </summary>
        public string ToolName { get; set; }

        /// <summary>
        /// 1 when the tool is shown in the toolbox, 0 otherwise.
        /// </summary>
        public int Active { get; set; }

        /// <summary>
        /// 1 when the control can run in the Windows client, 0 otherwise.
        /// </summary>
        public int AvailableInWinClient { get; set; }

        /// <summary>
        /// 1 when the control can run on mobile devices, 0 otherwise.
        /// </summary>
        public int AvailableInMobile { get; set; }
    }
}
