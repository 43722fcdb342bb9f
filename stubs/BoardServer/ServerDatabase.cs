// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// A database of the server: its entities and members, its cubes, and what the client stores
    /// in it (files, named documents, procedures). Every answer is computed from what it holds.
    /// </summary>
    public class ServerDatabase
    {
        private const int MAX_SPREAD_CELLS = 100000;

        private readonly List<ServerEntity> m_Entities = new List<ServerEntity>();
        private readonly List<ServerCube> m_Cubes = new List<ServerCube>();
        private readonly List<string> m_Procedures = new List<string>();
        private readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, object> m_Documents = new Dictionary<string, object>();
        private readonly Dictionary<Guid, Dictionary<string, ServerCube>> m_Simulations = new Dictionary<Guid, Dictionary<string, ServerCube>>();

        /// <summary>
        /// Creates an empty database.
        /// </summary>
        public ServerDatabase(string name)
        {
            Name = name;
            Time = new ServerTimeSettings();
        }

        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets whether the database refuses writes.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets a number that changes whenever an entity, a member or a cube is added, so that a
        /// client knows when its copy of the dictionary is out of date.
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// Gets the calendar settings of the database.
        /// </summary>
        public ServerTimeSettings Time { get; private set; }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        public IList<ServerEntity> Entities
        {
            get { return m_Entities.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the cubes.
        /// </summary>
        public IList<ServerCube> Cubes
        {
            get { return m_Cubes.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the names of the procedures of the database.
        /// </summary>
        public IList<string> Procedures
        {
            get { return m_Procedures; }
        }

        /// <summary>
        /// Adds an entity with the next free index (indexes start at 1; 0 means no entity).
        /// </summary>
        public ServerEntity AddEntity(string name, string description)
        {
            if (FindEntity(name) != null)
            {
                throw new InvalidOperationException(string.Format("The database '{0}' already has an entity '{1}'.", Name, name));
            }
            var entity = new ServerEntity(m_Entities.Count == 0 ? 1 : m_Entities.Max(e => e.Idx) + 1, name, description) { MemberAdded = () => Version++ };
            m_Entities.Add(entity);
            Version++;
            return entity;
        }

        /// <summary>
        /// Adds a cube over the given entities, with the next free index (indexes start at 1; 0
        /// means no cube).
        /// </summary>
        public ServerCube AddCube(string name, bool isText, params int[] dimensions)
        {
            if (FindCube(name) != null)
            {
                throw new InvalidOperationException(string.Format("The database '{0}' already has a cube '{1}'.", Name, name));
            }
            foreach (var dimension in dimensions)
            {
                GetEntity(dimension);
            }
            var cube = new ServerCube(m_Cubes.Count == 0 ? 1 : m_Cubes.Max(c => c.Idx) + 1, name, isText, dimensions);
            m_Cubes.Add(cube);
            Version++;
            return cube;
        }

        /// <summary>
        /// Returns the entity with the given index; an unknown index is an error.
        /// </summary>
        public ServerEntity GetEntity(int idx)
        {
            var entity = m_Entities.FirstOrDefault(e => e.Idx == idx);
            if (entity == null)
            {
                throw new ArgumentException(string.Format("The database '{0}' has no entity {1}.", Name, idx));
            }
            return entity;
        }

        /// <summary>
        /// Returns the entity with the given name, or null.
        /// </summary>
        public ServerEntity FindEntity(string name)
        {
            return m_Entities.FirstOrDefault(e => e.Name == name);
        }

        /// <summary>
        /// Returns the cube with the given name; an unknown name is an error.
        /// </summary>
        public ServerCube GetCube(string name)
        {
            var cube = FindCube(name);
            if (cube == null)
            {
                throw new ArgumentException(string.Format("The database '{0}' has no cube '{1}'.", Name, name));
            }
            return cube;
        }

        /// <summary>
        /// Returns the cube with the given name, or null.
        /// </summary>
        public ServerCube FindCube(string name)
        {
            return m_Cubes.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// Returns the cube with the given index; an unknown index is an error.
        /// </summary>
        public ServerCube GetCube(int idx)
        {
            var cube = m_Cubes.FirstOrDefault(c => c.Idx == idx);
            if (cube == null)
            {
                throw new ArgumentException(string.Format("The database '{0}' has no cube {1}.", Name, idx));
            }
            return cube;
        }

        /// <summary>
        /// Returns the member of <paramref name="targetEntity"/> that a member of
        /// <paramref name="entityIdx"/> rolls up to (itself when both entities are the same), or
        /// -1 when the target entity is not above it.
        /// </summary>
        public int Project(int entityIdx, int memberIdx, int targetEntity)
        {
            if (entityIdx == targetEntity)
            {
                return memberIdx;
            }
            var member = GetEntity(entityIdx).GetMember(memberIdx);
            if (member == null)
            {
                return -1;
            }
            foreach (var parent in member.Parents)
            {
                var projected = Project(parent.Key, parent.Value, targetEntity);
                if (projected >= 0)
                {
                    return projected;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns whether <paramref name="targetEntity"/> is <paramref name="entityIdx"/> or an
        /// entity it rolls up to.
        /// </summary>
        public bool RollsUpTo(int entityIdx, int targetEntity)
        {
            return entityIdx == targetEntity || GetEntity(entityIdx).ParentEntities.Any(p => RollsUpTo(p, targetEntity));
        }

        /// <summary>
        /// Returns whether a member passes the selection: the selection of its own entity and of
        /// every entity it rolls up to.
        /// </summary>
        public bool IsSelected(int entityIdx, int memberIdx, ServerSelection selection)
        {
            if (selection == null)
            {
                return true;
            }
            foreach (var selected in selection.Entities)
            {
                if (!RollsUpTo(entityIdx, selected))
                {
                    continue;
                }
                var projected = Project(entityIdx, memberIdx, selected);
                if (projected < 0 || !selection.GetSelected(selected).Contains(projected))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the members of an entity that pass the selection, in member order.
        /// </summary>
        public List<int> SelectMembers(int entityIdx, ServerSelection selection)
        {
            return GetEntity(entityIdx).Members.Select(m => m.Idx).Where(m => IsSelected(entityIdx, m, selection)).ToList();
        }

        /// <summary>
        /// Returns for every entity the members that pass the selection.
        /// </summary>
        public Dictionary<int, List<int>> ExecuteSelection(ServerSelection selection)
        {
            return m_Entities.ToDictionary(e => e.Idx, e => SelectMembers(e.Idx, selection));
        }

        /// <summary>
        /// Returns the members of an entity that pass the selection and that the cube holds a
        /// cell for (a non-zero one when <paramref name="nonEmptyOnly"/> is set).
        /// </summary>
        public List<int> SelectMembersInCube(int entityIdx, string cubeName, ServerSelection selection, bool nonEmptyOnly)
        {
            var cube = GetCube(cubeName);
            var found = new HashSet<int>();
            foreach (var cell in MatchingCells(cube, new Dictionary<int, int>(), selection))
            {
                if (nonEmptyOnly && cell.Value == 0 && string.IsNullOrEmpty(cell.Text))
                {
                    continue;
                }
                var member = ProjectCell(cube, cell, entityIdx);
                if (member >= 0)
                {
                    found.Add(member);
                }
            }
            return SelectMembers(entityIdx, selection).Where(found.Contains).ToList();
        }

        /// <summary>
        /// Returns the members of an entity whose text in the cube matches every word of the search
        /// text: the text contains the word, or one of its words is at most
        /// <paramref name="distance"/> edits away from it (case is ignored). In a number cube the
        /// member code and description are searched instead.
        /// </summary>
        public List<int> SearchMembers(int entityIdx, string cubeName, ServerSelection selection, string text, int distance)
        {
            var cube = GetCube(cubeName);
            var entity = GetEntity(entityIdx);
            var found = new HashSet<int>();
            if (cube.IsText)
            {
                foreach (var cell in MatchingCells(cube, new Dictionary<int, int>(), selection))
                {
                    var member = ProjectCell(cube, cell, entityIdx);
                    if (member >= 0 && TextMatches(cell.Text, text, distance))
                    {
                        found.Add(member);
                    }
                }
            }
            else
            {
                foreach (var member in entity.Members)
                {
                    if (TextMatches(member.Code, text, distance) || TextMatches(member.Description, text, distance))
                    {
                        found.Add(member.Idx);
                    }
                }
            }
            return SelectMembers(entityIdx, selection).Where(found.Contains).ToList();
        }

        /// <summary>
        /// Runs a layout: the rows and columns are the crossings of the selected members of the
        /// row and column entities, and each value is the sum of the block's cube cells that fall
        /// in the row, the column and the selection.
        /// </summary>
        public LayoutAnswer ExecuteLayout(LayoutRequest request)
        {
            var rows = Crossings(request.RowEntities, request.Selection);
            var columns = Crossings(request.ColumnEntities, request.Selection);
            var cubes = request.Blocks.Select(b => string.IsNullOrEmpty(b) ? null : CubeOf(b, request.Simulation)).ToList();
            var values = new object[rows.Count, columns.Count, cubes.Count];
            for (int r = 0; r < rows.Count; r++)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    var coordinates = Coordinates(request.RowEntities, rows[r], request.ColumnEntities, columns[c]);
                    for (int b = 0; b < cubes.Count; b++)
                    {
                        values[r, c, b] = cubes[b] == null ? null : Aggregate(cubes[b], coordinates, request.Selection);
                    }
                }
            }
            var answer = new LayoutAnswer(request.RowEntities, rows, request.ColumnEntities, columns, values);
            return request.SuppressEmptyRows || request.SuppressEmptyColumns
                ? answer.WithoutEmpty(request.SuppressEmptyRows, request.SuppressEmptyColumns)
                : answer;
        }

        /// <summary>
        /// Writes a number into a cube at the given coordinates (entity index to member index),
        /// under the selection. A single crossing is written as is; a value above the cube's
        /// level is spread over the crossings below it, in proportion to what they hold, or
        /// evenly when they hold nothing. With a simulation, only that simulation's copy of the
        /// cube changes.
        /// </summary>
        public void WriteValue(string cubeName, IDictionary<int, int> coordinates, ServerSelection selection, double value, Guid simulation)
        {
            CheckWritable();
            var cube = CubeOf(cubeName, simulation, true);
            var candidates = CandidateCrossings(cube, coordinates, selection);
            if (candidates.Count == 1)
            {
                cube.SetValue(value, candidates[0]);
                return;
            }
            var existing = MatchingCells(cube, coordinates, selection).ToList();
            var sum = existing.Sum(c => c.Value);
            if (sum != 0)
            {
                foreach (var cell in existing)
                {
                    cube.SetValue(cell.Value * value / sum, cell.Members);
                }
            }
            else if (candidates.Count > 0)
            {
                foreach (var crossing in candidates)
                {
                    cube.SetValue(value / candidates.Count, crossing);
                }
            }
        }

        /// <summary>
        /// Writes a text into a text cube at every crossing below the given coordinates (in the
        /// simulation's copy of the cube, with a simulation).
        /// </summary>
        public void WriteText(string cubeName, IDictionary<int, int> coordinates, ServerSelection selection, string text, Guid simulation)
        {
            CheckWritable();
            var cube = CubeOf(cubeName, simulation, true);
            foreach (var crossing in CandidateCrossings(cube, coordinates, selection))
            {
                cube.SetText(text, crossing);
            }
        }

        /// <summary>
        /// Makes the changes of a simulation permanent and ends it.
        /// </summary>
        public void CommitSimulation(Guid simulation)
        {
            Dictionary<string, ServerCube> copies;
            if (!m_Simulations.TryGetValue(simulation, out copies))
            {
                return;
            }
            CheckWritable();
            foreach (var copy in copies.Values)
            {
                GetCube(copy.Name).ReplaceCells(copy);
            }
            m_Simulations.Remove(simulation);
        }

        /// <summary>
        /// Removes the cells of a cube that fall in the selection; returns how many were removed.
        /// </summary>
        public int ClearCube(string cubeName, ServerSelection selection)
        {
            CheckWritable();
            var cube = GetCube(cubeName);
            return cube.RemoveCells(cell => CellMatches(cube, cell, new Dictionary<int, int>(), selection));
        }

        /// <summary>
        /// Returns the cells of a cube that fall in the selection, one row per cell: the member
        /// code of each dimension, then the value.
        /// </summary>
        public DataTable DrillThrough(int cubeIdx, ServerSelection selection)
        {
            var cube = GetCube(cubeIdx);
            var table = new DataTable(cube.Name);
            foreach (var dimension in cube.Dimensions)
            {
                table.Columns.Add(GetEntity(dimension).Name, typeof(string));
            }
            table.Columns.Add(cube.Name, cube.IsText ? typeof(string) : typeof(double));
            foreach (var cell in MatchingCells(cube, new Dictionary<int, int>(), selection))
            {
                var row = table.NewRow();
                for (int i = 0; i < cube.Dimensions.Count; i++)
                {
                    row[i] = GetEntity(cube.Dimensions[i]).GetMember(cell.Members[i]).Code;
                }
                row[cube.Dimensions.Count] = cube.IsText ? (object)cell.Text : cell.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Adds a member to an entity; the parents name, for each more aggregate entity, the
        /// member it rolls up to.
        /// </summary>
        public ServerMember InsertMember(int entityIdx, string code, string description, IDictionary<int, int> parents)
        {
            CheckWritable();
            var member = GetEntity(entityIdx).AddMember(code, description);
            if (parents != null)
            {
                foreach (var parent in parents)
                {
                    member.Parents[parent.Key] = parent.Value;
                }
                Version++;
            }
            return member;
        }

        /// <summary>
        /// Sets the members a member rolls up to in the given more aggregate entities.
        /// </summary>
        public void SetParents(int entityIdx, int memberIdx, IDictionary<int, int> parents)
        {
            CheckWritable();
            var member = GetEntity(entityIdx).GetMember(memberIdx);
            if (member == null)
            {
                throw new ArgumentException(string.Format("The entity {0} has no member {1}.", entityIdx, memberIdx));
            }
            foreach (var parent in parents)
            {
                if (GetEntity(parent.Key).GetMember(parent.Value) == null)
                {
                    throw new ArgumentException(string.Format("The entity {0} has no member {1}.", parent.Key, parent.Value));
                }
                member.Parents[parent.Key] = parent.Value;
            }
            Version++;
        }

        /// <summary>
        /// Changes the description of a member.
        /// </summary>
        public void EditMemberDescription(int entityIdx, int memberIdx, string description)
        {
            CheckWritable();
            var member = GetEntity(entityIdx).GetMember(memberIdx);
            if (member == null)
            {
                throw new ArgumentException(string.Format("The entity {0} has no member {1}.", entityIdx, memberIdx));
            }
            member.Description = description;
        }

        /// <summary>
        /// Stores a file under a key.
        /// </summary>
        public void SaveFile(string key, byte[] content)
        {
            CheckWritable();
            m_Files[key] = (byte[])content.Clone();
        }

        /// <summary>
        /// Returns a copy of the file stored under a key, or null.
        /// </summary>
        public byte[] GetFile(string key)
        {
            byte[] content;
            return m_Files.TryGetValue(key, out content) ? (byte[])content.Clone() : null;
        }

        /// <summary>
        /// Stores a named document of a kind (for example a row format of an entity).
        /// </summary>
        public void SaveDocument(string kind, string name, object document)
        {
            m_Documents[kind + "/" + name] = document;
        }

        /// <summary>
        /// Removes a named document of a kind.
        /// </summary>
        public void RemoveDocument(string kind, string name)
        {
            m_Documents.Remove(kind + "/" + name);
        }

        /// <summary>
        /// Returns a named document of a kind, or null.
        /// </summary>
        public object GetDocument(string kind, string name)
        {
            object document;
            return m_Documents.TryGetValue(kind + "/" + name, out document) ? document : null;
        }

        /// <summary>
        /// Returns every document of a kind.
        /// </summary>
        public List<object> GetDocuments(string kind)
        {
            return m_Documents.Where(p => p.Key.StartsWith(kind + "/", StringComparison.Ordinal)).Select(p => p.Value).ToList();
        }

        private ServerCube CubeOf(string cubeName, Guid simulation, bool forWriting = false)
        {
            var cube = GetCube(cubeName);
            if (simulation == Guid.Empty)
            {
                return cube;
            }
            Dictionary<string, ServerCube> copies;
            if (!m_Simulations.TryGetValue(simulation, out copies))
            {
                if (!forWriting)
                {
                    return cube;
                }
                copies = new Dictionary<string, ServerCube>();
                m_Simulations.Add(simulation, copies);
            }
            ServerCube copy;
            if (!copies.TryGetValue(cube.Name, out copy))
            {
                if (!forWriting)
                {
                    return cube;
                }
                copy = cube.Clone();
                copies.Add(cube.Name, copy);
            }
            return copy;
        }

        private void CheckWritable()
        {
            if (ReadOnly)
            {
                throw new InvalidOperationException(string.Format("The database '{0}' is read-only.", Name));
            }
        }

        private List<int[]> Crossings(IList<int> entities, ServerSelection selection)
        {
            var crossings = new List<int[]> { new int[0] };
            foreach (var entity in entities)
            {
                var members = SelectMembers(entity, selection);
                crossings = crossings.SelectMany(c => members.Select(m => c.Concat(new[] { m }).ToArray())).ToList();
            }
            return crossings;
        }

        private static Dictionary<int, int> Coordinates(IList<int> rowEntities, int[] row, IList<int> columnEntities, int[] column)
        {
            var coordinates = new Dictionary<int, int>();
            for (int i = 0; i < rowEntities.Count; i++)
            {
                coordinates[rowEntities[i]] = row[i];
            }
            for (int i = 0; i < columnEntities.Count; i++)
            {
                coordinates[columnEntities[i]] = column[i];
            }
            return coordinates;
        }

        private object Aggregate(ServerCube cube, IDictionary<int, int> coordinates, ServerSelection selection)
        {
            var cells = MatchingCells(cube, coordinates, selection).ToList();
            if (cube.IsText && cube.DataType != "Text")
            {
                return cells;
            }
            if (cube.IsText)
            {
                return cells.Count == 1 ? cells[0].Text : null;
            }
            return cells.Sum(c => c.Value);
        }

        private IEnumerable<CubeCell> MatchingCells(ServerCube cube, IDictionary<int, int> coordinates, ServerSelection selection)
        {
            return cube.Cells.Where(cell => CellMatches(cube, cell, coordinates, selection));
        }

        private bool CellMatches(ServerCube cube, CubeCell cell, IDictionary<int, int> coordinates, ServerSelection selection)
        {
            for (int i = 0; i < cube.Dimensions.Count; i++)
            {
                if (!IsSelected(cube.Dimensions[i], cell.Members[i], selection))
                {
                    return false;
                }
            }
            foreach (var coordinate in coordinates)
            {
                // An entity that no dimension rolls up to does not split the cube.
                var member = ProjectCell(cube, cell, coordinate.Key);
                if (member >= 0 && member != coordinate.Value)
                {
                    return false;
                }
            }
            return true;
        }

        private int ProjectCell(ServerCube cube, CubeCell cell, int entityIdx)
        {
            for (int i = 0; i < cube.Dimensions.Count; i++)
            {
                if (RollsUpTo(cube.Dimensions[i], entityIdx))
                {
                    return Project(cube.Dimensions[i], cell.Members[i], entityIdx);
                }
            }
            return -1;
        }

        private List<int[]> CandidateCrossings(ServerCube cube, IDictionary<int, int> coordinates, ServerSelection selection)
        {
            var crossings = new List<int[]> { new int[0] };
            foreach (var dimension in cube.Dimensions)
            {
                var members = SelectMembers(dimension, selection)
                    .Where(m => coordinates.All(c => !RollsUpTo(dimension, c.Key) || Project(dimension, m, c.Key) == c.Value))
                    .ToList();
                if ((long)crossings.Count * members.Count > MAX_SPREAD_CELLS)
                {
                    throw new InvalidOperationException(string.Format("Too many cells of the cube '{0}' to write.", cube.Name));
                }
                crossings = crossings.SelectMany(c => members.Select(m => c.Concat(new[] { m }).ToArray())).ToList();
            }
            return crossings;
        }

        private static bool TextMatches(string value, string text, int distance)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(text))
            {
                return false;
            }
            var words = value.Split(new[] { ' ', '\t', ',', ';', '.' }, StringSplitOptions.RemoveEmptyEntries);
            return text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).All(term => value.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0
                || distance > 0 && words.Any(word => EditDistance(word.ToLowerInvariant(), term.ToLowerInvariant()) <= distance));
        }

        private static int EditDistance(string a, string b)
        {
            var previous = Enumerable.Range(0, b.Length + 1).ToArray();
            for (int i = 1; i <= a.Length; i++)
            {
                var current = new int[b.Length + 1];
                current[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    var cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
                }
                previous = current;
            }
            return previous[b.Length];
        }
    }
}
