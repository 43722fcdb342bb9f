/*
 * A chart point holding a nullable numeric value, a formatted label and a color, built from one
 * data-view cell. Only Value (plus the inherited Category) is a DataMember, so Color and Label are
 * not written by the data contract serializer.
 */
using System.Runtime.Serialization;
using BoardSharedStructures;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://vendor.example/Schemas/")]
    public class BoardCategoricalDataPoint : BoardDataPoint
    {
        [DataMember]
        public double? Value { get; set; }
        public string Color { get; set; }
        public string Label { get; set; }

        public BoardCategoricalDataPoint(IBoardDataViewValue dataviewValue) : base(dataviewValue)
        {
        }

        /// <summary>
        /// Default point factory: Value takes the cell's numeric value and Label its formatted
        /// text, and the category comes from the caller.
        /// </summary>
        public static BoardCategoricalDataPoint Create(string category, IBoardDataViewValue value)
        {
            return new BoardCategoricalDataPoint(value)
            {
                Category = category,
                Value = value.GetNumericValue(),
                Label = value.GetFormattedValue(),
            };
        }
    }
}
