/*
 * Abstract base for chart points: it keeps the category and the source data-view value. KnownType
 * lets the data contract serializer handle BoardCategoricalDataPoint where this base type is
 * declared.
 */
using System.Runtime.Serialization;
using BoardSharedStructures;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://vendor.example/Schemas/")]
    [KnownType(typeof(BoardCategoricalDataPoint))]
    public abstract class BoardDataPoint
    {
        [DataMember]
        public string Category { get; set; }

        /// <summary>
        /// Not a DataMember, so the source value is not serialized with the point.
        /// </summary>
        protected IBoardDataViewValue _dataViewValue;

        public IBoardDataViewValue GetDataViewValue()
        {
            return _dataViewValue;
        }
        
        protected BoardDataPoint(IBoardDataViewValue value)
        {
            _dataViewValue = value;
        }
    }
}
