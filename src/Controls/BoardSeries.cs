/*
 * Holds one chart series as a data contract: its title, display attributes and data points.
 * ApplyColorsAction carries no DataMember attribute, so a DataContractSerializer leaves it out.
 * Create is the factory that guarantees attributes are present.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BoardSilverlightSharedStructures;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = @"http://jalmenia.com/Schemas/")]
    public class BoardSeries
    {
        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public SeriesAttributes Attributes { get; set; }

        [DataMember]
        public IEnumerable<BoardDataPoint> DataPoints { get; set; }

        public Action ApplyColorsAction { get; set; }

        public static BoardSeries Create(string title, SeriesAttributes attributes)
        {
            // A null attributes argument is replaced with a default SeriesAttributes, so a series
            // from Create never has null Attributes; DataPoints stays unset.
            if (attributes == null)
            {
                attributes = new SeriesAttributes();
            }
            var boardSeries = new BoardSeries() { Title = title, Attributes = attributes };
            return boardSeries;
        }
    }
}
