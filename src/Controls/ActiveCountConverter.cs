/*
 * Builds a WPF count label for an entity, either "{All}" or "{actual/left}", from a multi-binding.
 * The interface Convert checks the bound values and then calls the public overload with the
 * current screen's filters. Value 0 is the entity, 1 the db key, 2 an optional list of selected
 * indexes and 3 an optional tuned index. The overload reads per-db count arrays indexed by the
 * entity's Idx.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    public class ActiveCountConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a current screen no filters exist, so the label is "{n/a}" before any value
            // is read.
            if (BoardBaseClasses.BoardContext.Current.CurrentScreen == null)
            {
                return "{n/a}";
            }

            if (values[1] == null || values[0] == null)
            {
                return string.Empty;
            }

            // A null selection list passes this check, but a value of the wrong type gives
            // "{n/a}". Indexes 0 to 3 are read, so the binding must supply at least four values.
            if  (!(values[1] is string) || !(values[0] is Entity) || (values[2] != null && !(values[2] is List<int>)))
            {
                return "{n/a}";
            }

            string db = (string)values[1];
            Entity ent = (Entity)values[0];
            int tunedElementIdx = 0;
            // if binded to a valid value, replace default value with binded one
            if (values[3] != null && values[3] is int && ((int)values[3]) > 0)
            {
                tunedElementIdx = (int)values[3];
            }

            List<int> selectedElementsIdx = (List<int>)values[2];

            return Convert(ent, db, selectedElementsIdx, tunedElementIdx, BoardBaseClasses.BoardContext.Current.CurrentScreen.Filters);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The label cannot be turned back into bound values.
            throw new NotSupportedException();
        }

        public string Convert(Entity ent, string db, List<int> selectedElementsIdx, int tunedElementIdx, ClientFilters filters)
        {
            int countDisplayLeft = ent.CoreEntity.ItemNumber;
            int countDisplayRight = ent.CoreEntity.ItemNumber;
            int countDisplayCenter = ent.CoreEntity.ItemNumber;

            if (filters.ActiveCountSelection.ContainsKey(db))
            {
                // Counts missing from the db dictionaries fall back to ItemNumber.
                countDisplayRight = filters.ActiveCountSelection[db][ent.Idx];
            }

            if (filters.ActiveCountPages.ContainsKey(db))
            {
                countDisplayCenter = filters.ActiveCountPages[db][ent.Idx];
            }

            int countDisplayActual = ent.CoreEntity.ItemNumber;

            // With a tuned element the actual count is 1. A page count of 1 uses the selection
            // count as the total; otherwise the page count is used, e.g. page count 5 gives
            // "{1/5}".
            if (tunedElementIdx > 0)
            {
                countDisplayActual = 1;

                if (countDisplayCenter == countDisplayActual)
                {
                    countDisplayLeft = countDisplayRight;
                }
                else
                {
                    countDisplayLeft = countDisplayCenter;
                }
            }
            else
            {
                // For example, 3 selected items with a selection count of 7 give "{3/7}".
                if (selectedElementsIdx != null && selectedElementsIdx.Count > 0)
                {
                    countDisplayActual = selectedElementsIdx.Count;
                    countDisplayLeft = countDisplayRight;
                }
                else
                {
                    // For example, ItemNumber 10 with page count 4 gives "{4/10}", while page
                    // count 10 gives "{All}".
                    countDisplayActual = countDisplayCenter;
                    countDisplayLeft = ent.CoreEntity.ItemNumber;
                }
            }

            if (countDisplayActual == countDisplayLeft && countDisplayLeft == ent.CoreEntity.ItemNumber)
            {
                return "{All}";
            }
            else
            {
                return "{" + countDisplayActual + "/" + countDisplayLeft + "}";
            }
        }
    }
}
