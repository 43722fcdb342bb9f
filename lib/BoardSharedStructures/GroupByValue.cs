using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The cell of a group-by header row: the group's label and the row of the table the label
    /// was taken from.
    /// </summary>
    public class GroupByValue : BoardDataViewValue
    {
        private int _labelRowPosition;

        /// <summary>
        /// The row of the layout result whose label the group shows.
        /// </summary>
        public int LabelRowPosition
        {
            get { return _labelRowPosition; }
            set { SetField(ref _labelRowPosition, value, "LabelRowPosition"); }
        }
    }
}
