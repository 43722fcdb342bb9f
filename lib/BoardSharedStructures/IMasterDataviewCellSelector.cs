using System;

namespace BoardSharedStructures
{
    public interface IMasterDataviewCellSelector
    {
    }
}
