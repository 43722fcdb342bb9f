namespace BoardToolbox.Controls
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using BoardClientLibrary.ToolboxControls.Heatmap;

    /// <summary>
    /// Information about how a block can be heatmap colorized.
    /// </summary>
    public class BlockColorizerInfo
    {
        /// <summary>
        /// The heatmap colorizer key.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColorizerKeyType ColorizerKey { get; set; }

        /// <summary>
        /// The offset from 0 to 1 (proportion) offset from the rectangle start.
        /// </summary>
        private double _offset = 0.2;

        /// <summary>
        /// Offset is a proportion from 0 to 1 of the rectangle's length, measured from its start;
        /// the default 0.2 puts it a fifth of the way in. The setter does not clamp, so callers
        /// must keep it in range.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }
    }
}
