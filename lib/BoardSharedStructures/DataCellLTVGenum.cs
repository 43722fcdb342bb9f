/*
 * Gives the row and column kinds of a compressed table their own enum, stored in LTVGtype by
 * DataCellRowAttribute and DataCellColAttribute. Every member but Description takes the integer of
 * the same-named LTVGenum member. A cast between the two enums therefore keeps the kind.
 */
using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The kind of a row or column of a compressed table; the values are those of
    /// <see cref="LTVGenum"/>, plus <see cref="Description"/> for description rows.
    /// </summary>
    public enum DataCellLTVGenum
    {
        /// <summary>
        /// Some names differ only in case or spelling, such as GrandTotal and Grandtotal, Total and
        /// TOTAL, or Data and DATA. They are separate members here because LTVGenum has them
        /// separately, and whether their values coincide is set by that enum.
        /// </summary>
        Total = (int)LTVGenum.Total,
        Value = (int)LTVGenum.Value,
        GrandTotal = (int)LTVGenum.GrandTotal,
        Detail = (int)LTVGenum.Detail,
        Label = (int)LTVGenum.Label,
        Data = (int)LTVGenum.Data,
        G = (int)LTVGenum.G,
        ldv = (int)LTVGenum.ldv,
        L = (int)LTVGenum.L,
        Item = (int)LTVGenum.Item,
        LockedSubtotalFromGrandTotal = (int)LTVGenum.LockedSubtotalFromGrandTotal,
        None = (int)LTVGenum.None,
        Grandtotal = (int)LTVGenum.Grandtotal,
        T = (int)LTVGenum.T,
        AABM = (int)LTVGenum.AABM,
        AEBM = (int)LTVGenum.AEBM,
        AttributeRange = (int)LTVGenum.AttributeRange,
        AttributeValue = (int)LTVGenum.AttributeValue,
        Child = (int)LTVGenum.Child,
        Column = (int)LTVGenum.Column,
        Cube = (int)LTVGenum.Cube,
        D = (int)LTVGenum.D,
        DATA = (int)LTVGenum.DATA,
        DetailAttributeRange = (int)LTVGenum.DetailAttributeRange,
        Entity = (int)LTVGenum.Entity,
        Grand = (int)LTVGenum.Grand,
        Group = (int)LTVGenum.Group,
        Hierarchy = (int)LTVGenum.Hierarchy,
        InitialDistribution = (int)LTVGenum.InitialDistribution,
        LTVGElementHeader = (int)LTVGenum.LTVGElementHeader,
        LTVGHeader = (int)LTVGenum.LTVGHeader,
        LTVGSeparator = (int)LTVGenum.LTVGSeparator,
        LTVGSubtotal = (int)LTVGenum.LTVGSubtotal,
        Layout = (int)LTVGenum.Layout,
        Lead = (int)LTVGenum.Lead,
        LockedTotalFromGrandTotal = (int)LTVGenum.LockedTotalFromGrandTotal,
        Logic = (int)LTVGenum.Logic,
        NewRow = (int)LTVGenum.NewRow,
        ResultGreen = (int)LTVGenum.ResultGreen,
        Row = (int)LTVGenum.Row,
        SubTotal = (int)LTVGenum.SubTotal,
        TC = (int)LTVGenum.TC,
        TOTAL = (int)LTVGenum.TOTAL,
        TitledHeader = (int)LTVGenum.TitledHeader,
        Trail = (int)LTVGenum.Trail,
        Value_Total = (int)LTVGenum.Value_Total,
        lbGrDv = (int)LTVGenum.lbGrDv,
        /// <summary>
        /// Description has no LTVGenum counterpart. Casting it to LTVGenum yields the bare number
        /// 1000, which names a member there only if LTVGenum has one with that value.
        /// </summary>
        Description = 1000,
    }
}
