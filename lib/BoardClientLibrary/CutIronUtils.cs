using System;
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;

namespace BoardClientLibrary
{
    /// <summary>
    /// Helpers of the CutIron (text search) control.
    /// </summary>
    public static class CutIronUtils
    {
        /// <summary>
        /// Splits a search into the queries to send: the whole text with
        /// <see cref="CutIronLogicalOperator.And"/>, each word with
        /// <see cref="CutIronLogicalOperator.Or"/>. Each query carries the edit distance allowed,
        /// which is zero unless the precision is an approximated match.
        /// </summary>
        /// <param name="text">The text typed by the user.</param>
        /// <param name="precision">Exact or approximated match.</param>
        /// <param name="logicalOperator">How the words combine.</param>
        /// <param name="distance">The edit distance allowed for an approximated match.</param>
        public static List<Tuple<string, int>> GetTextAndDistance(string text, CutIronPrecision precision, CutIronLogicalOperator logicalOperator, int distance)
        {
            var allowed = precision == CutIronPrecision.ApproximatedMatch ? Math.Max(0, distance) : 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return new List<Tuple<string, int>>();
            }
            if (logicalOperator == CutIronLogicalOperator.And)
            {
                return new List<Tuple<string, int>> { Tuple.Create(text.Trim(), allowed) };
            }
            return text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                       .Distinct(StringComparer.OrdinalIgnoreCase)
                       .Select(word => Tuple.Create(word, allowed))
                       .ToList();
        }
    }
}
