using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Xml.Serialization;

namespace BoardSharedStructures
{
    /// <summary>
    /// One band of an alert scale: the brush used for the values below the threshold held in
    /// <see cref="ValueWrapper"/>. The bands form a chain (brush, threshold, brush, threshold, ...,
    /// brush); the last band has no threshold and covers every value above the previous one.
    /// It is not a collection, so that WPF's XamlWriter writes the chain as properties.
    /// </summary>
    [Serializable]
    public class BrushWrapper
    {
        [NonSerialized]
        private Brush _brush;
        private string _brushSerialize;

        /// <summary>
        /// Creates an empty band.
        /// </summary>
        public BrushWrapper()
        {
        }

        /// <summary>
        /// The brush of this band; the same instance is returned on every read.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Brush Brush
        {
            get { return _brush ?? (_brush = BrushText.FromText(_brushSerialize)); }
            set { _brush = value; _brushSerialize = BrushText.ToText(value); }
        }

        /// <summary>
        /// The brush in text form (a colour or XAML); null for no brush.
        /// </summary>
        public string BrushSerialize
        {
            get { return _brushSerialize; }
            set { _brushSerialize = value; _brush = null; }
        }

        /// <summary>
        /// The threshold that closes this band and leads to the next one; null on the last band.
        /// </summary>
        public ValueWrapper ValueWrapper { get; set; }

        /// <summary>
        /// Walks this band and the ones after it, in order (a foreach over the band).
        /// </summary>
        public IEnumerator<BrushWrapper> GetEnumerator()
        {
            return new BrushWrapperEnumerator(this);
        }
    }
}
