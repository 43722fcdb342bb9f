/*
 * Lists three vertical alignments, each with a Description attribute naming it.
 */
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    public enum VerticalAlignmentType
    {
        [Description("Top")]
        Top,

        [Description("Center")]
        Center,

        [Description("Bottom")]
        Bottom
    }
}
