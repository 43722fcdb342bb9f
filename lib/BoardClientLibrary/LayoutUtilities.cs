using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BoardBaseClasses;
using BoardServerInterface;
using BoardSharedStructures;
using Procedures;
using BoardUtilities;

namespace BoardClientLibrary
{
    /// <summary>
    /// Reads layouts and their results: the members a cell stands for, the value a value control
    /// shows, the entities by row.
    /// </summary>
    public static class LayoutUtilities
    {
        /// <summary>
        /// Returns the member of each row entity of a result row, outermost first.
        /// </summary>
        /// <param name="coreLayout">The layout of the result.</param>
        /// <param name="result">The result.</param>
        /// <param name="rowAttribute">The row.</param>
        /// <param name="isMasterLayout">Whether the list is the selection of a master control.</param>
        public static List<LayoutEntityByPage> CreateListDrillDownFrom(CoreLayout coreLayout, LayoutResponse result, SpreadRowAttribute rowAttribute, bool isMasterLayout = false)
        {
            var list = new List<LayoutEntityByPage>();
            if (coreLayout == null || result == null || result.Values == null || rowAttribute == null)
            {
                return list;
            }
            var row = rowAttribute.RowInValues;
            if (row < ServerTranslation.FIRST_DATA_ROW || row >= result.Values.GetLength(0))
            {
                return list;
            }
            var members = result.Values[row, 0] as int[];
            if (members == null)
            {
                return list;
            }
            for (int i = 0; i < members.Length && i < coreLayout.ByRowIdx.Count; i++)
            {
                list.Add(new LayoutEntityByPage
                {
                    EntityIdx = coreLayout.ByRowIdx[i],
                    CurrentElementIdx = members[i],
                    CurrentElementDescription = Convert.ToString(result.Values[row, 1 + i], CultureInfo.CurrentCulture),
                    IsDrillBy = !isMasterLayout,
                });
            }
            return list;
        }

        /// <summary>
        /// Returns the member of each column entity of a result column, outermost first.
        /// </summary>
        public static List<LayoutEntityByPage> CreateListDrillDownFromColumn(CoreLayout coreLayout, LayoutResponse result, SpreadColAttribute columnAttribute)
        {
            var list = new List<LayoutEntityByPage>();
            if (coreLayout == null || result == null || result.Values == null || columnAttribute == null)
            {
                return list;
            }
            var column = columnAttribute.ColInValues;
            if (column <= 0 || column >= result.Values.GetLength(1))
            {
                return list;
            }
            var members = result.Values[0, column] as int[];
            if (members == null)
            {
                return list;
            }
            var descriptions = (columnAttribute.ElementDescription ?? string.Empty).Split(new[] { " - " }, StringSplitOptions.None);
            for (int i = 0; i < members.Length && i < coreLayout.ByColIdx.Count; i++)
            {
                list.Add(new LayoutEntityByPage
                {
                    EntityIdx = coreLayout.ByColIdx[i],
                    CurrentElementIdx = members[i],
                    CurrentElementDescription = i < descriptions.Length ? descriptions[i] : string.Empty,
                });
            }
            return list;
        }

        /// <summary>
        /// Groups the members of a list by entity (entity index to member indexes).
        /// </summary>
        public static SortedDictionary<int, List<int>> ConvertEntitiesByPageToSelections(List<LayoutEntityByPage> entitiesByPage)
        {
            var selections = new SortedDictionary<int, List<int>>();
            if (entitiesByPage == null)
            {
                return selections;
            }
            foreach (var page in entitiesByPage.Where(p => p != null))
            {
                List<int> members;
                if (!selections.TryGetValue(page.EntityIdx, out members))
                {
                    members = new List<int>();
                    selections.Add(page.EntityIdx, members);
                }
                if (!members.Contains(page.CurrentElementIdx))
                {
                    members.Add(page.CurrentElementIdx);
                }
            }
            return selections;
        }

        /// <summary>
        /// Returns the entities by row of a layout, outermost first, from the given dictionary or
        /// the one of the layout's database. Entities the dictionary does not have are left out.
        /// </summary>
        public static List<Entity> GetRowEntities(CoreLayout coreLayout, DataDictionary dataDictionary = null)
        {
            var dictionary = dataDictionary ?? BoardContext.Current.GetDataDictionary(coreLayout.DatabaseName);
            if (dictionary == null)
            {
                return new List<Entity>();
            }
            return coreLayout.ByRowIdx.Select(dictionary.GetEntity).Where(e => e != null).ToList();
        }

        /// <summary>
        /// Returns whether a layout can be run: it names a database and has a block.
        /// </summary>
        public static bool IsExecutable(Layout layout)
        {
            return layout != null && layout.CoreLayout != null
                && !string.IsNullOrEmpty(layout.CoreLayout.DatabaseName)
                && layout.CoreLayout.Blocks.Count > 0;
        }

        /// <summary>
        /// Returns the block a value control reads for a purpose: its value, its caption, or its
        /// visibility, opacity or enabled state.
        /// </summary>
        public static Guid GetCubeId(ValueControlLayout layout, ValueToDisplayEnum valueToDisplay)
        {
            switch (valueToDisplay)
            {
                case ValueToDisplayEnum.LayoutParameterCube:
                    return layout.LayoutParameterCubeId;
                case ValueToDisplayEnum.VisibilityType:
                    return layout.VisibilityParameterCubeId;
                case ValueToDisplayEnum.OpacityType:
                    return layout.OpacityParameterCubeId;
                case ValueToDisplayEnum.EnabledType:
                    return layout.EnabledParameterCubeId;
                default:
                    return layout.ValueCubeId;
            }
        }

        /// <summary>
        /// Returns the raw value of a block in the first row of a result, or null.
        /// </summary>
        public static object GetCubeValue(Layout layout, LayoutResponse result, Guid cubeId)
        {
            if (result == null || result.Values == null || result.SpreadColAttributes == null)
            {
                return null;
            }
            var column = Array.FindIndex(result.SpreadColAttributes, c => c != null && c.BlockID == cubeId && cubeId != Guid.Empty);
            if (column < 0 || result.Values.GetLength(0) <= ServerTranslation.FIRST_DATA_ROW)
            {
                return null;
            }
            return result.Values[ServerTranslation.FIRST_DATA_ROW, column];
        }

        /// <summary>
        /// Returns a raw value as the block shows it: numbers with the block's decimals (empty
        /// for a hidden zero), dates as short dates, files as their count, texts as they are.
        /// </summary>
        public static string GetStringValue(object value, Layout layout, Guid cubeId)
        {
            if (value == null)
            {
                return string.Empty;
            }
            var block = layout == null || layout.CoreLayout == null ? null : layout.CoreLayout.GetBlockByID(cubeId);
            if (value is double || value is float || value is decimal || value is int || value is long)
            {
                var number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                if (number == 0 && block != null && block.HideZeros)
                {
                    return string.Empty;
                }
                // A block with no decimal setting (-1) shows up to two decimals.
                var format = block == null || block.DecDigits < 0 ? "#,##0.##" : "N" + block.DecDigits;
                return number.ToString(format, CultureInfo.CurrentCulture);
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToShortDateString();
            }
            var blobs = value as List<BLOBType>;
            if (blobs != null)
            {
                return blobs.Count.ToString(CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns the text a control shows for a layout result: for a value control the value of
        /// the block chosen by <paramref name="valueToDisplay"/>, otherwise the value of the first
        /// block. Null without a result; "N/A" when the result has no row.
        /// </summary>
        public static string GetValueToDisplay(Layout layout, LayoutResponse result, ValueToDisplayEnum valueToDisplay = ValueToDisplayEnum.None)
        {
            if (layout == null || layout.CoreLayout == null || result == null || result.Values == null)
            {
                return null;
            }
            var cubeId = FirstBlockId(layout, valueToDisplay);
            if (cubeId == Guid.Empty)
            {
                return null;
            }
            if (result.Values.GetLength(0) <= ServerTranslation.FIRST_DATA_ROW)
            {
                return "N/A";
            }
            return GetStringValue(GetCubeValue(layout, result, cubeId), layout, cubeId);
        }

        /// <summary>
        /// Returns the raw value of the layout's value block in a result, as invariant text
        /// (null when there is none).
        /// </summary>
        public static string GetValueFromResult(LayoutResponse result, Layout layout)
        {
            if (layout == null || layout.CoreLayout == null)
            {
                return null;
            }
            var value = GetCubeValue(layout, result, FirstBlockId(layout, ValueToDisplayEnum.ValueCube));
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the title a control shows for its layout: the layout's title (or, without one,
        /// the labels of its blocks), translated as a capsule text and with the selected members
        /// of the screen put in its "@" entity names.
        /// </summary>
        public static string GetToolboxControlTitle(Screen screen, Layout layout)
        {
            if (layout == null || layout.CoreLayout == null)
            {
                return string.Empty;
            }
            var title = layout.CoreLayout.Title;
            if (string.IsNullOrEmpty(title))
            {
                title = string.Join(" - ", ServerTranslation.VisibleBlocks(layout.CoreLayout).Select(b => b.Label).Where(l => !string.IsNullOrEmpty(l)));
            }
            return BoardUtilities.Globalization.Localize.CapsuleWithCheckDesignMode(title).ParseSubtitutionString(screen);
        }

        /// <summary>
        /// Reads the action a layout's value names: a web address ("http://..." or
        /// "https://..."), else the name of a screen of the capsule, else the name of a procedure
        /// of the database (the list is asked only then). Without one of them, no action.
        /// </summary>
        /// <param name="layout">The layout of the control.</param>
        /// <param name="result">The result of the layout.</param>
        /// <param name="capsule">The capsule whose screens the value may name.</param>
        /// <param name="database">The database whose procedures the value may name.</param>
        /// <param name="getProcedures">Returns the procedures of the database.</param>
        public static LayoutActionValues TryExecuteActionFromLayout(Layout layout, LayoutResponse result, Capsule capsule, string database, Func<List<string>> getProcedures)
        {
            var action = new LayoutActionValues();
            var value = GetValueFromResult(result, layout);
            if (string.IsNullOrWhiteSpace(value))
            {
                return action;
            }
            value = value.Trim();
            Uri uri;
            if (Uri.TryCreate(value, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                action.IsActionValueLayout = true;
                action.NavigateUrl = value;
                return action;
            }
            if (capsule != null && capsule.ScreenList != null)
            {
                foreach (Guid id in capsule.ScreenList.Keys)
                {
                    if (string.Equals(capsule.ScreenList[id], value, StringComparison.OrdinalIgnoreCase))
                    {
                        action.IsActionValueLayout = true;
                        action.ScreenId = id;
                        return action;
                    }
                }
            }
            var procedures = getProcedures == null ? null : getProcedures();
            var procedure = procedures == null ? null : procedures.FirstOrDefault(p => string.Equals(p, value, StringComparison.OrdinalIgnoreCase));
            if (procedure != null)
            {
                action.IsActionValueLayout = true;
                action.CoreProcedure = new CoreProcedure { Description = procedure, DefaultDatabase = database };
            }
            return action;
        }

        /// <summary>
        /// Returns the colours a value takes from the alert scale of a block: the alert colours
        /// the background (and the text keeps its colour) when <paramref name="alertOnBackground"/>
        /// is set, the text otherwise. Null when the block has no scale or the value falls in no
        /// band.
        /// </summary>
        public static ColorCoding DetermineColorCoding(double alertValue, Block block, bool alertOnBackground)
        {
            if (block == null || block.FirstAlert == null || double.IsNaN(alertValue))
            {
                return null;
            }
            var brush = AlertUtils.GetBrushBasedOnValue(block.FirstAlert, alertValue);
            if (brush == null)
            {
                return null;
            }
            return alertOnBackground ? new ColorCoding(brush, null) : new ColorCoding(null, brush);
        }

        private static Guid FirstBlockId(Layout layout, ValueToDisplayEnum valueToDisplay)
        {
            var valueLayout = layout as ValueControlLayout;
            if (valueLayout != null)
            {
                var id = GetCubeId(valueLayout, valueToDisplay);
                if (id != Guid.Empty)
                {
                    return id;
                }
            }
            var first = ServerTranslation.VisibleBlocks(layout.CoreLayout).FirstOrDefault();
            return first == null ? Guid.Empty : first.ID;
        }
    }
}
