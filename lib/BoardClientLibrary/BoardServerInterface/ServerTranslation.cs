using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BoardBaseClasses;
using BoardServer;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardServerInterface
{
    /// <summary>
    /// Turns the client's model (layouts, filters, dictionaries) into requests for the server
    /// and the server's answers back into the model.
    /// </summary>
    /// <remarks>
    /// A layout response is laid out as follows. Row 0 holds, in each value column, the member
    /// index of each column entity of that column (an <c>int[]</c>); row 1 holds the column
    /// headings (a total line of no entity, so the grids skip it); the data rows follow, each
    /// with, in column 0, the member index of each row entity (an <c>int[]</c>); a grand total
    /// row ends the table when the layout asks for it. Column 0 is never shown; the next columns
    /// hold the descriptions of the row entities (one per entity, or one empty label column when
    /// there is none), then one column per column crossing and block. The values of a vertical
    /// layout come transposed, as its readers take them: the first index is the column, the second
    /// the row; the row and column attributes stay as above.
    /// </remarks>
    internal static class ServerTranslation
    {
        /// <summary>
        /// The first data row of a layout response.
        /// </summary>
        public const int FIRST_DATA_ROW = 2;

        /// <summary>
        /// Copies the dictionary of a server database into the client model.
        /// </summary>
        public static DataDictionary ToDataDictionary(ServerDatabase database)
        {
            var dictionary = new DataDictionary(database.Name);
            foreach (var serverEntity in database.Entities)
            {
                dictionary.AddEntity(new Entity(serverEntity.Idx, serverEntity.Name)
                {
                    Extended = serverEntity.Description,
                    IsTemporal = serverEntity.IsTemporal,
                    IsDescriptionEnabled = true,
                    Caching = serverEntity.Caching,
                    ElementIdxMin = serverEntity.Members.Count == 0 ? 0 : serverEntity.Members.Min(m => m.Idx),
                    ElementIdxMax = serverEntity.Members.Count == 0 ? 0 : serverEntity.Members.Max(m => m.Idx),
                });
                dictionary.GetEntity(serverEntity.Idx).CoreEntity.ItemNumber = serverEntity.Members.Count;
            }
            foreach (var serverEntity in database.Entities)
            {
                var entity = dictionary.GetEntity(serverEntity.Idx);
                foreach (var parent in serverEntity.ParentEntities)
                {
                    var parentEntity = dictionary.GetEntity(parent);
                    entity.MoreAggregate.Add(parentEntity);
                    parentEntity.LessAggregate.Add(entity);
                }
            }
            foreach (var serverCube in database.Cubes)
            {
                DataTypeEnum dataType;
                if (!Enum.TryParse(serverCube.DataType, out dataType))
                {
                    dataType = serverCube.IsText ? DataTypeEnum.Text : DataTypeEnum.Number;
                }
                dictionary.AddCube(new Cube(serverCube.Idx, serverCube.Name, dataType)
                {
                    Structure = new IntList(serverCube.Dimensions),
                });
            }
            return dictionary;
        }

        /// <summary>
        /// Returns the blocks of a layout that the server computes, in column order (hidden
        /// blocks are left out).
        /// </summary>
        public static List<Block> VisibleBlocks(CoreLayout layout)
        {
            return layout.Blocks.Values.Where(b => b != null && !b.Hidden).OrderBy(b => b.Position).ToList();
        }

        /// <summary>
        /// Builds the request of a layout: its row and column entities, the cube of each block,
        /// the selection, and the members the layout fixes by page.
        /// </summary>
        public static LayoutRequest ToLayoutRequest(CoreLayout layout, string database, ServerSelection selection, Guid simulation)
        {
            var request = new LayoutRequest(database) { Simulation = simulation };
            request.RowEntities.AddRange(layout.ByRowIdx);
            request.ColumnEntities.AddRange(layout.ByColIdx);
            foreach (var block in VisibleBlocks(layout))
            {
                var cubeBlock = block as InfocubeBlock;
                request.Blocks.Add(cubeBlock == null ? null : cubeBlock.CubeName);
            }
            request.Selection = selection == null ? new ServerSelection() : selection.Clone();
            foreach (var page in layout.EntitiesByPage.Where(p => p != null && p.CurrentElementIdx > 0))
            {
                request.Selection.Select(page.EntityIdx, new[] { page.CurrentElementIdx });
            }
            request.SuppressEmptyRows = layout.ByRowIdx.Count > 0;
            request.SuppressEmptyColumns = layout.ByColIdx.Count > 0 && !layout.ColShowAll;
            return request;
        }

        /// <summary>
        /// Builds the layout response of an answer (see the remarks of this class for its shape).
        /// </summary>
        public static LayoutResponse ToLayoutResponse(CoreLayout layout, LayoutAnswer answer, ServerDatabase database, DataDictionary dictionary)
        {
            var blocks = VisibleBlocks(layout);
            var rowEntities = answer.RowEntities;
            var labelColumns = Math.Max(1, rowEntities.Count);
            var columnCount = 1 + labelColumns + answer.Columns.Count * blocks.Count;
            var withTotal = layout.DownTotal && rowEntities.Count > 0 && answer.Rows.Count > 0;
            var rowCount = FIRST_DATA_ROW + answer.Rows.Count + (withTotal ? 1 : 0);

            var values = new object[rowCount, columnCount];
            var columns = new SpreadColAttribute[columnCount];
            var rows = new SpreadRowAttribute[rowCount];

            columns[0] = new SpreadColAttribute { LTVGtype = LTVGenum.None };
            for (int h = 0; h < labelColumns; h++)
            {
                var column = 1 + h;
                var entity = h < rowEntities.Count ? dictionary.GetEntity(rowEntities[h]) : null;
                columns[column] = new SpreadColAttribute
                {
                    LTVGtype = LTVGenum.Layout,
                    ColumnType = ColumnTypeEnum.String,
                    EntityIdx = entity == null ? 0 : entity.Idx,
                    ColHeading = entity == null ? string.Empty : entity.Description,
                    SpreadCol = column,
                    ColInValues = column,
                };
            }
            for (int c = 0; c < answer.Columns.Count; c++)
            {
                var crossing = answer.Columns[c];
                var description = Describe(database, answer.ColumnEntities, crossing);
                for (int b = 0; b < blocks.Count; b++)
                {
                    var column = 1 + labelColumns + c * blocks.Count + b;
                    var block = blocks[b];
                    columns[column] = new SpreadColAttribute
                    {
                        LTVGtype = LTVGenum.Value,
                        BlockID = block.ID,
                        BlockPosition = block.Position,
                        ColumnType = ColumnTypeOf(block, dictionary),
                        EntityIdx = crossing.Length > 0 ? answer.ColumnEntities[crossing.Length - 1] : 0,
                        ElementIdx = crossing.Length > 0 ? crossing[crossing.Length - 1] : 0,
                        ElementDescription = description,
                        EntityOrdinalPosition = crossing.Length,
                        ColHeading = string.IsNullOrEmpty(description) ? block.Label : description + " " + block.Label,
                        SpreadCol = column,
                        ColInValues = column,
                    };
                    values[0, column] = crossing.ToArray();
                }
            }
            for (int column = 1; column < columnCount; column++)
            {
                values[1, column] = columns[column].ColHeading;
            }

            rows[0] = new SpreadRowAttribute { LTVGtype = LTVGenum.None };
            rows[1] = new SpreadRowAttribute { LTVGtype = LTVGenum.T, SpreadRow = 1, RowInValues = 1, RowReference = 1 };
            for (int r = 0; r < answer.Rows.Count; r++)
            {
                var row = FIRST_DATA_ROW + r;
                var crossing = answer.Rows[r];
                var last = crossing.Length - 1;
                rows[row] = new SpreadRowAttribute
                {
                    LTVGtype = LTVGenum.Value,
                    EntityIdx = last >= 0 ? rowEntities[last] : 0,
                    ElementIdx = last >= 0 ? crossing[last] : 0,
                    ElementDescription = last >= 0 ? MemberDescription(database, rowEntities[last], crossing[last]) : string.Empty,
                    EntityOrdinalPosition = crossing.Length,
                    EntityOrdinalPositionReverse = 1,
                    SpreadRow = row,
                    RowInValues = row,
                    RowReference = row,
                    RowOk = true,
                };
                values[row, 0] = crossing.ToArray();
                for (int h = 0; h < crossing.Length; h++)
                {
                    values[row, 1 + h] = MemberDescription(database, rowEntities[h], crossing[h]);
                }
                for (int c = 0; c < answer.Columns.Count; c++)
                {
                    for (int b = 0; b < blocks.Count; b++)
                    {
                        var column = 1 + labelColumns + c * blocks.Count + b;
                        values[row, column] = ValueOf(blocks[b], answer, r, c, b, answer.Rows[r], answer.Columns[c], rowEntities, answer.ColumnEntities, database, dictionary);
                    }
                }
            }
            if (withTotal)
            {
                var row = rowCount - 1;
                rows[row] = new SpreadRowAttribute { LTVGtype = LTVGenum.GrandTotal, SpreadRow = row, RowInValues = row, RowReference = row, RowOk = true, ElementDescription = Localize.Me("Total") };
                values[row, 1] = Localize.Me("Total");
                for (int column = 1 + labelColumns; column < columnCount; column++)
                {
                    var numbers = Enumerable.Range(FIRST_DATA_ROW, answer.Rows.Count).Select(r => values[r, column]).OfType<double>().ToList();
                    values[row, column] = numbers.Count > 0 ? (object)numbers.Sum() : null;
                }
            }

            return new LayoutResponse
            {
                Values = layout.Align == AlignDirection.Horizontal ? values : Transpose(values),
                SpreadRowAttributes = rows,
                SpreadColAttributes = columns,
                ErrorCode = LayoutResponse.NoError,
            };
        }

        /// <summary>
        /// Returns the values with rows and columns swapped.
        /// </summary>
        private static object[,] Transpose(object[,] values)
        {
            var transposed = new object[values.GetLength(1), values.GetLength(0)];
            for (int row = 0; row < values.GetLength(0); row++)
            {
                for (int column = 0; column < values.GetLength(1); column++)
                {
                    transposed[column, row] = values[row, column];
                }
            }
            return transposed;
        }

        /// <summary>
        /// Returns the selection the server applies for the selects and pages of a database.
        /// A select or page with no member leaves its entity whole, unless a page offers no
        /// "all members" entry.
        /// </summary>
        public static ServerSelection ToSelection(ClientFilters filters, string database)
        {
            var selection = new ServerSelection();
            if (filters == null || string.IsNullOrEmpty(database))
            {
                return selection;
            }
            foreach (var list in new[] { filters.Selections[database], filters.Pages[database] })
            {
                if (list == null)
                {
                    continue;
                }
                foreach (var userSelection in list.Where(u => u != null))
                {
                    var members = userSelection.ElementsList.Where(e => e != null).Select(e => e.ElementIdx).ToList();
                    if (members.Count > 0 || userSelection.PagerNoAll)
                    {
                        selection.Select(userSelection.EntityIdx, members);
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// Builds the answer of a selection: a copy of the filters with the number of members left
        /// of each entity that the selects alone, and the selects with the pages, narrow; and the
        /// members left of every entity (filtered by element where the selection narrows the
        /// entity, not filtered otherwise).
        /// </summary>
        public static SelectResponse ToSelectResponse(ClientFilters filters, ServerDatabase database, Dictionary<int, List<int>> members)
        {
            var clientFilters = filters == null ? new ClientFilters() : Cloner.Clone(filters);
            var selects = database.ExecuteSelection(ToSelection(new ClientFilters { Selections = clientFilters.Selections }, database.Name));
            clientFilters.ActiveCountSelection[database.Name] = ActiveCounts(database, selects);
            clientFilters.ActiveCountPages[database.Name] = ActiveCounts(database, members);
            var serverFilters = new ServerFilters();
            serverFilters.Selections[database.Name] = members
                .Select(p => new FilterParams
                {
                    EntityIdx = p.Key,
                    FilterMode = p.Value.Count < database.GetEntity(p.Key).Members.Count ? FiltersTypeEnum.Element : FiltersTypeEnum.None,
                    ElementIdxList = p.Value.ToArray(),
                })
                .ToList();
            return new SelectResponse(clientFilters, serverFilters);
        }

        private static GenericSerializableHashtable<int, int> ActiveCounts(ServerDatabase database, Dictionary<int, List<int>> members)
        {
            var counts = new GenericSerializableHashtable<int, int>();
            foreach (var pair in members.Where(p => p.Value.Count < database.GetEntity(p.Key).Members.Count))
            {
                counts[pair.Key] = pair.Value.Count;
            }
            return counts;
        }

        /// <summary>
        /// Runs a layout on a database under the filters (and the screen's simulation, if any)
        /// and returns its response.
        /// </summary>
        public static LayoutResponse ExecuteLayout(CoreLayout layout, string database, ClientFilters filters, Guid simulation)
        {
            var selection = ToSelection(filters, database);
            var dictionary = BoardContext.Current.GetDataDictionary(database);
            return InProcessServer.Current.Execute(database, db =>
            {
                var answer = db.ExecuteLayout(ToLayoutRequest(layout, database, selection, simulation));
                return ToLayoutResponse(layout, answer, db, dictionary);
            });
        }

        /// <summary>
        /// Writes changed cells of a layout response into their cubes: each cell is found again
        /// by running the layout, and its value goes to the cube of its block, or to the
        /// based-on cube the cell names.
        /// </summary>
        public static void WriteCells(CoreLayout layout, ClientFilters filters, List<SpreadCellChangedClass> cells, Guid simulation)
        {
            var database = layout.DatabaseName;
            var selection = ToSelection(filters, database);
            InProcessServer.Current.Execute(database, db =>
            {
                var answer = db.ExecuteLayout(ToLayoutRequest(layout, database, selection, simulation));
                foreach (var cell in cells.Where(c => c != null))
                {
                    Block block;
                    var coordinates = Locate(layout, answer, cell.Row, cell.Col, out block);
                    var cubeBlock = block as InfocubeBlock;
                    var cubeName = !string.IsNullOrEmpty(cell.BasedOnCubeName) ? cell.BasedOnCubeName : cubeBlock == null ? null : cubeBlock.CubeName;
                    if (coordinates == null || string.IsNullOrEmpty(cubeName))
                    {
                        throw new InvalidOperationException(BoardUtilities.Globalization.Localize.Me("The cell cannot be written: it is not a cell of a cube."));
                    }
                    Write(db, db.GetCube(cubeName), coordinates, selection, cell.NewValue, simulation);
                }
            });
        }

        /// <summary>
        /// Stores the file of a cell of a file cube and writes its key into the cell; an empty
        /// content clears the cell.
        /// </summary>
        public static void SaveFile(CoreLayout layout, ClientFilters filters, SpreadCellChangedClass cell, byte[] content)
        {
            var database = layout.DatabaseName;
            var selection = ToSelection(filters, database);
            InProcessServer.Current.Execute(database, db =>
            {
                var answer = db.ExecuteLayout(ToLayoutRequest(layout, database, selection, Guid.Empty));
                Block block;
                var coordinates = Locate(layout, answer, cell.Row, cell.Col, out block);
                var cubeBlock = block as InfocubeBlock;
                if (coordinates == null || cubeBlock == null)
                {
                    throw new InvalidOperationException(BoardUtilities.Globalization.Localize.Me("The file cannot be saved: the cell is not a cell of a cube."));
                }
                var key = string.Empty;
                if (content != null && content.Length > 0)
                {
                    key = Guid.NewGuid().ToString();
                    db.SaveFile(key, content);
                }
                db.WriteText(cubeBlock.CubeName, coordinates, selection, key, Guid.Empty);
            });
        }

        /// <summary>
        /// Writes a value into a cube: a text into a text or file cube, a number (or a date)
        /// into the others.
        /// </summary>
        public static void Write(ServerDatabase database, ServerCube cube, IDictionary<int, int> coordinates, ServerSelection selection, object value, Guid simulation)
        {
            if (cube.IsText)
            {
                database.WriteText(cube.Name, coordinates, selection, value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture), simulation);
                return;
            }
            double number;
            if (value is DateTime)
            {
                number = ((DateTime)value) == DateTime.MinValue ? 0 : ((DateTime)value).ToOADate();
            }
            else if (value == null || (value is string && string.IsNullOrWhiteSpace((string)value)))
            {
                number = 0;
            }
            else
            {
                number = Convert.ToDouble(value, CultureInfo.CurrentCulture);
            }
            database.WriteValue(cube.Name, coordinates, selection, number, simulation);
        }

        /// <summary>
        /// Returns the client copy of an entry of the server's capsule folder.
        /// </summary>
        public static FullSelectableDirectory ToDirectory(ServerDirectory directory)
        {
            var result = new FullSelectableDirectory
            {
                Name = directory.Name,
                Path = directory.Path,
                IsFile = directory.IsFile,
                IsSelectable = directory.IsSelectable,
            };
            foreach (var sub in directory.SubDirectories)
            {
                result.Children.Add(ToDirectory(sub));
            }
            return result;
        }

        private static Dictionary<int, int> Locate(CoreLayout layout, LayoutAnswer answer, int row, int column, out Block block)
        {
            block = null;
            var blocks = VisibleBlocks(layout);
            var labelColumns = Math.Max(1, answer.RowEntities.Count);
            var r = row - FIRST_DATA_ROW;
            var k = column - 1 - labelColumns;
            if (r < 0 || r >= answer.Rows.Count || k < 0 || blocks.Count == 0 || k / blocks.Count >= answer.Columns.Count)
            {
                return null;
            }
            block = blocks[k % blocks.Count];
            var coordinates = new Dictionary<int, int>();
            foreach (var page in layout.EntitiesByPage.Where(p => p != null && p.CurrentElementIdx > 0))
            {
                coordinates[page.EntityIdx] = page.CurrentElementIdx;
            }
            for (int i = 0; i < answer.RowEntities.Count; i++)
            {
                coordinates[answer.RowEntities[i]] = answer.Rows[r][i];
            }
            var crossing = answer.Columns[k / blocks.Count];
            for (int i = 0; i < answer.ColumnEntities.Count; i++)
            {
                coordinates[answer.ColumnEntities[i]] = crossing[i];
            }
            return coordinates;
        }

        /// <summary>
        /// Returns the description of a member (its code when it has none).
        /// </summary>
        public static string MemberDescription(ServerDatabase database, int entityIdx, int memberIdx)
        {
            var member = database.GetEntity(entityIdx).GetMember(memberIdx);
            if (member == null)
            {
                return string.Empty;
            }
            return string.IsNullOrEmpty(member.Description) ? member.Code : member.Description;
        }

        /// <summary>
        /// Returns the client element of a server member.
        /// </summary>
        public static Element ToElement(ServerMember member)
        {
            return member == null ? null : new Element(member.Idx, member.Code, string.IsNullOrEmpty(member.Description) ? member.Code : member.Description);
        }

        private static string Describe(ServerDatabase database, IList<int> entities, int[] crossing)
        {
            return string.Join(" - ", crossing.Select((m, i) => MemberDescription(database, entities[i], m)));
        }

        private static ColumnTypeEnum ColumnTypeOf(Block block, DataDictionary dictionary)
        {
            if (block is EntityBlock)
            {
                return ColumnTypeEnum.Text;
            }
            var cubeBlock = block as InfocubeBlock;
            var cube = cubeBlock == null ? null : dictionary.GetCube(cubeBlock.CubeName);
            if (cube == null)
            {
                return ColumnTypeEnum.Number;
            }
            if (cube.IsText())
            {
                return ColumnTypeEnum.Text;
            }
            if (cube.IsMXC())
            {
                return ColumnTypeEnum.Multi;
            }
            if (cube.IsDate())
            {
                return ColumnTypeEnum.Date;
            }
            return cube.IsBinary() ? ColumnTypeEnum.Binary : ColumnTypeEnum.Number;
        }

        private static object ValueOf(Block block, LayoutAnswer answer, int r, int c, int b, int[] row, int[] column,
            IList<int> rowEntities, IList<int> columnEntities, ServerDatabase database, DataDictionary dictionary)
        {
            var entityBlock = block as EntityBlock;
            if (entityBlock != null)
            {
                // An entity block shows the member of its entity that the row (or column) rolls
                // up to.
                for (int i = row.Length - 1; i >= 0; i--)
                {
                    var projected = database.RollsUpTo(rowEntities[i], entityBlock.EntityIdx) ? database.Project(rowEntities[i], row[i], entityBlock.EntityIdx) : -1;
                    if (projected > 0)
                    {
                        return MemberDescription(database, entityBlock.EntityIdx, projected);
                    }
                }
                for (int i = column.Length - 1; i >= 0; i--)
                {
                    var projected = database.RollsUpTo(columnEntities[i], entityBlock.EntityIdx) ? database.Project(columnEntities[i], column[i], entityBlock.EntityIdx) : -1;
                    if (projected > 0)
                    {
                        return MemberDescription(database, entityBlock.EntityIdx, projected);
                    }
                }
                return null;
            }

            var value = answer.GetValue(r, c, b);
            var cells = value as IList<CubeCell>;
            if (cells != null)
            {
                var cubeBlock = (InfocubeBlock)block;
                var cube = database.GetCube(cubeBlock.CubeName);
                return cells.Count == 0 ? null : cells.Select(cell => new BLOBType
                {
                    CubeName = cube.Name,
                    BLOBEntities = cell.Members.Select((m, i) => new TypedPair<int, int>(cube.Dimensions[i], m)).ToList(),
                }).ToList();
            }
            if (value is double)
            {
                var cubeBlock = block as InfocubeBlock;
                var cube = cubeBlock == null ? null : dictionary.GetCube(cubeBlock.CubeName);
                if (cube != null && cube.IsDate())
                {
                    var number = (double)value;
                    return number == 0 ? null : (object)DateTime.FromOADate(number);
                }
            }
            return value;
        }
    }
}
