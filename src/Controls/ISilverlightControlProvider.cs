/*
 * Single-method contract. AddSilverlightControl receives a target list of transit controls,
 * filters, layout results, a layout callback, a master object Guid and a screen, and returns a
 * TransitToolboxControl.
 */
using System;
using System.Collections.Generic;
using BoardServerInterface;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public interface ISilverlightControlProvider
    {
        TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters,
            ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid, Screen scr);
    }
}
