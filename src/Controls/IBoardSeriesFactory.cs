/*
 * Contract for factories that build items from data-view values and hand back the resulting
 * BoardSeries through GetSerie.
 */
using BoardSilverlightSharedStructures;
using BoardSharedStructures;
using BoardUtilities;
using GalaSoft.MvvmLight.Command;
using LayoutEntity = BoardSharedStructures.LayoutEntity;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    public interface IBoardSeriesFactory : IBoardItemsFactory<IBoardDataViewValue>
    {
        BoardSeries GetSerie();
    }

}
