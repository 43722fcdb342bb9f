using System;
using System.Runtime.Serialization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Drills down to another entity: the layout is run again by that entity, restricted to the
    /// row drilled from, and shown in a window whose size and place are remembered.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    public class ContinueDrillDownAction : AbstractDrillDownAction
    {
        /// <summary>
        /// Creates an action with no entity.
        /// </summary>
        public ContinueDrillDownAction()
        {
            ColumnsWidths = new GuidDoubleHashtable();
        }

        /// <summary>
        /// Creates an action drilling by the entity, optionally with a layout of its own.
        /// </summary>
        public ContinueDrillDownAction(int entity, Layout optionalLayout)
            : this()
        {
            Entity = entity;
            OptionalLayout = optionalLayout;
        }

        /// <summary>
        /// The entity drilled by.
        /// </summary>
        [DataMember]
        public int Entity { get; set; }

        /// <summary>
        /// The layout shown by the drill-down; null shows the original layout by the entity.
        /// </summary>
        [DataMember]
        public Layout OptionalLayout { get; set; }

        /// <summary>
        /// Width of the window; 0 for the default size.
        /// </summary>
        [DataMember]
        public double Width { get; set; }

        /// <summary>
        /// Height of the window; 0 for the default size.
        /// </summary>
        [DataMember]
        public double Height { get; set; }

        /// <summary>
        /// Absolute top of the window; 0 or less places it relative to the main window.
        /// </summary>
        [DataMember]
        public double Top { get; set; }

        /// <summary>
        /// Absolute left of the window; 0 or less places it relative to the main window.
        /// </summary>
        [DataMember]
        public double Left { get; set; }

        /// <summary>
        /// Top of the window from the main window's top.
        /// </summary>
        [DataMember]
        public double RelativeTop { get; set; }

        /// <summary>
        /// Left of the window from the main window's left.
        /// </summary>
        [DataMember]
        public double RelativeLeft { get; set; }

        /// <summary>
        /// The widths of the drill-down grid's columns, by block.
        /// </summary>
        [DataMember]
        public GuidDoubleHashtable ColumnsWidths { get; set; }
    }
}
