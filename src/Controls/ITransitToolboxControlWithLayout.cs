/*
 * Layout transit contract: EditableColumns and CompressedData carry [DataMember], while
 * CompressedDataTable does not.
 */
using System.Runtime.Serialization;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
    public interface ITransitToolboxControlWithLayout
    {
        [DataMember]
        bool[] EditableColumns { get; set; }

        [DataMember]
        byte[] CompressedData { get; set;}

        CompressedDataTable CompressedDataTable { get; set; }
    }
}
