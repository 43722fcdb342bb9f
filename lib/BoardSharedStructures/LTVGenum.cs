using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The kind of a row or column of a layout result (label, total, value, group, ...). The first
    /// four codes (label 0, total 1, value 2, grand total 3) are those BoardUtilities.LTVGType
    /// compares a cell's code with.
    /// </summary>
    public enum LTVGenum
    {
        /// <summary>
        /// A label (heading) row or column; the default kind, so a reader that asks for the format
        /// of no particular kind gets the label format.
        /// </summary>
        Label,
        Total,
        Value,
        GrandTotal,
        L,
        LockedSubtotalFromGrandTotal,
        None,
        T,
        AABM,
        AEBM,
        AttributeRange,
        AttributeValue,
        Child,
        Column,
        Cube,
        DetailAttributeRange,
        Group,
        Hierarchy,
        InitialDistribution,
        LTVGElementHeader,
        LTVGHeader,
        LTVGSeparator,
        LTVGSubtotal,
        Layout,
        Lead,
        LockedTotalFromGrandTotal,
        Logic,
        NewRow,
        ResultGreen,
        Row,
        SubTotal,
        TC,
        TOTAL,
        TitledHeader,
        Trail,
        Value_Total,
        /// <summary>
        /// A label column of the row entities, as the time bar looks it up: the same kind as
        /// <see cref="Layout"/>.
        /// </summary>
        Entity = Layout,
        /// <summary>
        /// The grand total, under the short names some readers use: the same kind as
        /// <see cref="GrandTotal"/>.
        /// </summary>
        G = GrandTotal,
        Grand = GrandTotal,
        Grandtotal = GrandTotal,
        lbGrDv = GrandTotal,
        /// <summary>
        /// A detail value, under the names some readers use: the same kind as <see cref="Value"/>,
        /// so that every reader sees the server's data rows and value columns.
        /// </summary>
        Detail = Value,
        Data = Value,
        DATA = Value,
        D = Value,
        ldv = Value,
        Item = Value,
    }
}
