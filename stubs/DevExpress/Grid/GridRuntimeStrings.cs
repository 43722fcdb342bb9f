// Stand-in for DevExpress's WPF grid: texts of the grid that a view replaces.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A replacement for one of the grid's texts.
    /// </summary>
    public class RuntimeStringIdInfo
    {
        /// <summary>
        /// Replaces the text <paramref name="id"/> with <paramref name="value"/>.
        /// </summary>
        public RuntimeStringIdInfo(GridControlRuntimeStringId id, string value)
        {
            Id = id;
            Value = value;
        }

        /// <summary>
        /// The text replaced.
        /// </summary>
        public GridControlRuntimeStringId Id { get; private set; }

        /// <summary>
        /// The text used instead.
        /// </summary>
        public string Value { get; private set; }
    }

    /// <summary>
    /// The texts a view uses instead of the grid's own.
    /// </summary>
    public class GridRuntimeStringCollection : Collection<RuntimeStringIdInfo>
    {
        /// <summary>
        /// The replacement of <paramref name="id"/>, or <paramref name="defaultText"/> when the
        /// collection has none.
        /// </summary>
        internal string GetText(GridControlRuntimeStringId id, string defaultText)
        {
            var info = this.LastOrDefault(x => x != null && x.Id == id);
            return info != null && info.Value != null ? info.Value : defaultText;
        }
    }
}
