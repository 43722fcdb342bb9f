// Stand-in for Actipro's ribbon control library: one of the ways a ribbon group can be laid out.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// One of the layouts of a ribbon group: the size its items take, and the priority at which the
    /// ribbon picks it when space runs short. The stand-in lays no group out, so it keeps neither.
    /// </summary>
    public class GroupVariant
    {
        /// <summary>
        /// Creates a layout of the given priority and item size.
        /// </summary>
        /// <param name="priority">When the layout is picked; lower values are picked first.</param>
        /// <param name="size">The size the items of the group take in this layout.</param>
        public GroupVariant(int priority, VariantSize size)
        {
        }
    }
}
