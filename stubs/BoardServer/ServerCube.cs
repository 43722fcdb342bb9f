// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardServer
{
    /// <summary>
    /// A cube: values (numbers, or texts for a text cube) at the crossings of the members of its
    /// dimension entities. Only the crossings that were written are stored.
    /// </summary>
    public class ServerCube
    {
        private readonly Dictionary<string, CubeCell> m_Cells = new Dictionary<string, CubeCell>();

        /// <summary>
        /// Creates a cube over the given entities.
        /// </summary>
        public ServerCube(int idx, string name, bool isText, IEnumerable<int> dimensions)
        {
            Idx = idx;
            Name = name;
            IsText = isText;
            DataType = isText ? "Text" : "Number";
            Dimensions = dimensions.ToList().AsReadOnly();
            if (Dimensions.Count == 0)
            {
                throw new ArgumentException("A cube needs at least one dimension.", "dimensions");
            }
        }

        /// <summary>
        /// Gets the index of the cube in its database.
        /// </summary>
        public int Idx { get; private set; }

        /// <summary>
        /// Gets the name of the cube.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets whether the cube holds texts instead of numbers.
        /// </summary>
        public bool IsText { get; private set; }

        /// <summary>
        /// Gets or sets the kind of value the cube holds, as the client names it ("Number",
        /// "Text", "Date", or a file kind such as "Note" or "Pdf"; the cells of a file cube hold
        /// the key of the stored file).
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Gets the entity indexes of the dimensions, in order.
        /// </summary>
        public IList<int> Dimensions { get; private set; }

        /// <summary>
        /// Gets the stored cells.
        /// </summary>
        public IEnumerable<CubeCell> Cells
        {
            get { return m_Cells.Values; }
        }

        /// <summary>
        /// Writes a number at a crossing (one member index per dimension, in order); zero
        /// removes the cell.
        /// </summary>
        public void SetValue(double value, params int[] members)
        {
            var key = KeyOf(members);
            if (value == 0)
            {
                m_Cells.Remove(key);
            }
            else
            {
                m_Cells[key] = new CubeCell((int[])members.Clone(), value, null);
            }
        }

        /// <summary>
        /// Writes a text at a crossing (one member index per dimension, in order); an empty text
        /// removes the cell.
        /// </summary>
        public void SetText(string text, params int[] members)
        {
            var key = KeyOf(members);
            if (string.IsNullOrEmpty(text))
            {
                m_Cells.Remove(key);
            }
            else
            {
                m_Cells[key] = new CubeCell((int[])members.Clone(), 0, text);
            }
        }

        /// <summary>
        /// Returns the cell at a crossing, or null when nothing is stored there.
        /// </summary>
        public CubeCell GetCell(params int[] members)
        {
            CubeCell cell;
            return m_Cells.TryGetValue(KeyOf(members), out cell) ? cell : null;
        }

        /// <summary>
        /// Removes every cell the predicate accepts.
        /// </summary>
        public int RemoveCells(Func<CubeCell, bool> predicate)
        {
            var keys = m_Cells.Where(p => predicate(p.Value)).Select(p => p.Key).ToList();
            keys.ForEach(k => m_Cells.Remove(k));
            return keys.Count;
        }

        /// <summary>
        /// Returns a copy of the cube with its own cells.
        /// </summary>
        public ServerCube Clone()
        {
            var copy = new ServerCube(Idx, Name, IsText, Dimensions) { DataType = DataType };
            copy.ReplaceCells(this);
            return copy;
        }

        /// <summary>
        /// Replaces the cells of this cube by those of another cube of the same shape.
        /// </summary>
        public void ReplaceCells(ServerCube source)
        {
            m_Cells.Clear();
            foreach (var pair in source.m_Cells)
            {
                m_Cells.Add(pair.Key, pair.Value);
            }
        }

        private string KeyOf(int[] members)
        {
            if (members == null || members.Length != Dimensions.Count)
            {
                throw new ArgumentException(string.Format("The cube '{0}' has {1} dimensions.", Name, Dimensions.Count), "members");
            }
            return string.Join(",", members);
        }
    }

    /// <summary>
    /// A stored crossing of a cube.
    /// </summary>
    public class CubeCell
    {
        /// <summary>
        /// Creates a cell.
        /// </summary>
        public CubeCell(int[] members, double value, string text)
        {
            Members = members;
            Value = value;
            Text = text;
        }

        /// <summary>
        /// Gets the member index of each dimension, in the cube's order.
        /// </summary>
        public int[] Members { get; private set; }

        /// <summary>
        /// Gets the number stored (0 in a text cube).
        /// </summary>
        public double Value { get; private set; }

        /// <summary>
        /// Gets the text stored (null in a number cube).
        /// </summary>
        public string Text { get; private set; }
    }
}
