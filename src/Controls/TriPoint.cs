using System.Windows.Media;

namespace BoardToolbox.Controls
{
    ///<summary>
    /// Point used for the #BubbleChart.
    /// This point contains the coordonate, the size, the color and an ID
    ///</summary>
    public class TriPoint: AbstractPoint
    {
        public TriPoint()
        {
            IsHighlited = false;
        }

        public override string Name
        {
            get { return name; }
        }

        ///<summary>
        /// Constructor with all values of the point
        ///</summary>
        /// <param Name="namev">
        /// Name of the bubble label
        /// </param>
        /// <param Name="idv">
        /// Bubble id
        /// </param>
        /// <param Name="xv">
        /// x for barcharts
        /// </param>
        /// <param Name="yv">
        /// y for barcharts
        /// </param>
        /// <param Name="sizev">
        /// Size of the bubble
        /// </param>
        /// <param Name="colorv">
        /// Color of the bubble
        /// </param>
        public TriPoint(string namev, BubbleID idv, double xv, double yv, double sizev, double colorv, string pointText, Brush alertBrush)
        {
            IsHighlited = false;

            // Name may hold a second line with the parent row name.
            this.name = namev;
            this.ID = idv;
            this.x = xv;
            this.y = yv;
            this.Size = sizev;
            // Color is a number for the color scale, not a brush; AlertBrush, when not null,
            // carries the alert color.
            this.Color = colorv;
            this.PointText = pointText;
            this.AlertBrush = alertBrush;
        }

        ///<summary>
        /// The #AreaTriPoint this point is assigned to
        ///</summary>
        public AreaTriPoint AssignedArea { get; set; }

        public Brush AlertBrush { get; set; }

        ///<summary>
        /// Returns the point text. 
        ///</summary>
        public string PointText { get; private set; }

        public double Size { get; private set; }

        public double Color { get; private set; }

        public BubbleID ID { get; private set; }

        public bool IsHighlited { get; set; }

        /// <summary>
        /// Throws if no area has been assigned.
        /// </summary>
        public void ShowAreaAndHideRealBubbles()
        {
            AssignedArea.ShowAndHideRealBubbles();
        }
    }
}
