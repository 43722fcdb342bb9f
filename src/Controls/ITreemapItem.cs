/*
 * Tree node contract that extends IVisitableItem: a name, a value, a data view value with a
 * function that parses it to double, and children.
 */
#region using

using System;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;

#endregion

namespace BoardToolbox.Controls
{
    public interface ITreemapItem : IVisitableItem
    {
        string Name { get; }
        double Value { get; }
        IBoardDataViewValue DataViewValue { get; set; }
        Func<IBoardDataViewValue, double> ParseNumberFunction { get; set; }
        /// <summary>
        /// Being a HashSet, it holds each child at most once under the set's equality rules.
        /// </summary>
        HashSet<ITreemapItem> Children { get; }
    }
}
