/*
 * Data contract wrapper that serializes a list of series as one object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://vendor.example/Schemas/")]
    public class ListBoardSeries
    {
        [DataMember]
        public List<BoardSeries> ListOfSeries { get; set; }
    }
}
