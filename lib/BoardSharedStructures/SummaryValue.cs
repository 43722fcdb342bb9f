using System;
using System.Windows;

namespace BoardSharedStructures
{
    /// <summary>
    /// The cell of a group summary: the value and the visual (alert counts) drawn next to it.
    /// </summary>
    public class SummaryValue : BoardDataViewValue
    {
        private FrameworkElement _summary;

        /// <summary>
        /// The visual drawn in the summary cell; null for text only.
        /// </summary>
        public FrameworkElement Summary
        {
            get { return _summary; }
            set { SetField(ref _summary, value, "Summary"); }
        }
    }
}
