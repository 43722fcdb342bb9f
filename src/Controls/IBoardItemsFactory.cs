/*
 * Generic item factory contract; IBoardSeriesFactory fixes the item type to IBoardDataViewValue
 * and adds GetSerie, which returns a BoardSeries.
 */
using System.Collections.Generic;
using BoardSilverlightSharedStructures;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public interface IBoardItemsFactory<T>
    {
        void MappingData(List<T> list, List<T> groups);
        void MappingCompleted();
    }

    public interface IBoardSeriesFactory : IBoardItemsFactory<IBoardDataViewValue>
    {
        BoardSeries GetSerie();
    }

}
