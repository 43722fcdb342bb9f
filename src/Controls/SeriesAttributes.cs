/*
 * Serializable settings for one chart series: an identifier, a string-to-string color map, the
 * series type, a combine mode, label and zero-hiding flags, a closed-shape flag, line thickness,
 * secondary-axis placement and marker type. Every property is a DataContract member and is also
 * marked for designer content serialization, so the same object can round-trip through contract
 * serialization and designer persistence. [Serializable] additionally allows runtime binary
 * serialization of the fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Media;
using BoardSilverlightSharedStructures;
using Telerik.Windows.Controls.ChartView;
using System.ComponentModel;
using BoardUtilities;
namespace BoardToolbox.Controls
{
    [Serializable]
    [DataContract(Namespace = @"http://jalmenia.com/Schemas/")]
    public class SeriesAttributes
    {
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string ID { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so a new instance has a usable Colors map; the setter
        /// accepts any value, null included, without checks.
        /// </summary>
        private Dictionary<string, string> _colors = new Dictionary<string, string>();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public Dictionary<string, string> Colors
        {
            get
            {
                return _colors;
            }
            set
            {
                _colors = value;
            }
        }
        /// <summary>
        /// Type drives descriptor selection: its board string names the Telerik series type, and
        /// its category picks the selector branch.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public SeriesTypes Type { get; set; }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int CombineMode { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public bool ShowLabels { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public bool IsClosed { get; set; }
        /// <summary>
        /// Defaults to 0 when not set, because no initializer is given.
        /// </summary>
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double StrokeThickness { get; set; }
        [DataMember]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsOnSecondaryAxis { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public BoardUtilities.MarkerTypes MarkerType { get; set; }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [DataMember]
        public bool HideZeros { get; set; }
    }


}
