using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Operations that produce new selections from existing ones.
    /// </summary>
    public static class ClientFiltersExtensions
    {
        /// <summary>
        /// A copy of <paramref name="filters"/> in which every page of
        /// <paramref name="pagesSource"/> is also a select, replacing the select of the same
        /// entity. The pages stay; a page with no member is not turned into a select.
        /// </summary>
        public static ClientFilters ConvertPagesIntoSelects(this ClientFilters filters, ClientFilters pagesSource)
        {
            var result = Cloner.Clone(filters) ?? new ClientFilters();
            if (pagesSource == null || pagesSource.Pages == null)
            {
                return result;
            }
            foreach (string databaseName in pagesSource.Pages.Keys.Cast<object>().Select(k => k as string).Where(k => k != null).ToList())
            {
                var pages = pagesSource.Pages[databaseName];
                if (pages == null)
                {
                    continue;
                }
                var selects = result.Selections[databaseName] ?? new List<UserSelection>();
                foreach (var page in pages.Where(p => p != null && p.ElementsList.Count > 0))
                {
                    selects.RemoveAll(s => s != null && s.EntityIdx == page.EntityIdx);
                    selects.Add(page.Copy());
                }
                result.Selections[databaseName] = selects;
            }
            return result;
        }
    }
}
