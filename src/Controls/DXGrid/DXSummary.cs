/*
 * Holds per-brush counts for a value and builds a horizontal row of alert circles with counts. For
 * each brush that BrushWrapperEnumerator yields from FirstAlert and that has an entry in
 * InnerValues, the row gets a 12-pixel circle followed by its count. The row is built on the first
 * read where Value and FirstAlert are both set, and then cached, so later changes to InnerValues
 * are not shown. Before that, reads return null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public class DXSummary
    {
        public BrushWrapper FirstAlert { get; set; }
        public BoardDataViewValue Value;
        private FrameworkElement _visualSummary;
        public FrameworkElement VisualSummary
        {
            get
            {
                if (_visualSummary == null && Value != null && FirstAlert != null)
                {                    
                    var sp = new StackPanel {Orientation = Orientation.Horizontal};

                    foreach (var brushWrapper in new BrushWrapperEnumerator(FirstAlert))
                    {
                        if (InnerValues.ContainsKey(brushWrapper.Brush))
                        {
                            sp.Children.Add(new AlertCircle(brushWrapper.Brush) { Width = 12, Margin = new Thickness(0,0,1,0) });
                        sp.Children.Add(new TextBlock
                        {
                            Text = InnerValues[brushWrapper.Brush].ToString(),
                            Margin = new Thickness(0, 0, 5, 0),
                            VerticalAlignment = VerticalAlignment.Center
                        });
                    }
                }
                    _visualSummary = sp;
                }

                return _visualSummary;
            }
        }

        /// <summary>
        /// Brushes are matched by the dictionary's default key equality; a brush with no entry here
        /// gets no circle.
        /// </summary>
        public Dictionary<Brush, int> InnerValues = new Dictionary<Brush, int>();
    }
}
