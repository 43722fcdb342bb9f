using System;

namespace BoardSharedStructures
{
    public enum LTVGenum
    {
        Total,
        Value,
        GrandTotal,
        Detail,
        Label,
        Data,
        G,
        ldv,
        L,
        Item,
        LockedSubtotalFromGrandTotal,
        None,
        Grandtotal,
        T,
    }
}
