/*
 * Data view contract that extends IDataEntryControl with property-change notification, a settable
 * MasterSelection, a read-only master flag and a drill level.
 */
using System.ComponentModel;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardUtilities;
using BoardServerInterface;

namespace BoardToolbox.Controls
{
    public interface IDataViewControl : IDataEntryControl, INotifyPropertyChanged
    {
        MasterSelection MasterSelection { get; set; }

        bool IsMasterLayout { get; }

        void NotifyDataEntryStatus();

        int CurrentDrillLevel { get; }
    }
}
