/*
 * Contract for a data view's options: a read-only Layout, ID, configuration, row formatter
 * settings and display name, a settable Result, and per-Guid layout analysis computed for a given
 * set of client filters.
 */
using System;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardClientLibrary;
using BoardServerInterface;
using BoardUtilities;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    public interface IDataViewOptionsControl
    {
        Layout Layout { get; }

        Guid ID { get; }

        DataViewConfigurationProperties DataViewConfigurationProperties { get; }

        void LayoutModified();
        
        void LayoutResult();

        void InitializeRowFormatterSettings();

        Dictionary<Guid, LayoutBlockParams> GetLastLayoutAnalysis(ClientFilters clientFilters);

        RowFormatterSettings RowFormatterSettings { get; }

        LayoutResponse Result { get; set; }
        Screen OwnerScreenObj { get; }
        string DisplayName { get; }
    }
}
