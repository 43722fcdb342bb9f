/*
 * Picks a chart data template by unboxing the bound item to a ChartTypes value and looking it up
 * in a map built from the three template properties. The map is built on the first call that gets
 * a non-null item and is never rebuilt, so template properties changed after that call are not
 * seen.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public class ChartTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The map belongs to this instance and is filled from its own templates
        /// the first time a template is selected.
        /// </summary>
        private Dictionary<ChartTypes, DataTemplate> _dataTemplates;
        /// <summary>
        /// Set by InitDictionary and never cleared, so the map is built only once per instance.
        /// </summary>
        private bool _isInit;

        public DataTemplate RadarDataTemplate { get; set; }
        public DataTemplate CartesianDataTemplate { get; set; }
        public DataTemplate PieDataTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) return null;
            if (!_isInit)
            {
                InitDictionary();
            }
            // An item that cannot be unboxed to ChartTypes throws InvalidCastException here.
            var chartType = (ChartTypes)item;
            // Only Cartesian, Pie and Radar are mapped; any other value throws, and a mapped type
            // whose template property was left null returns null.
            if (!_dataTemplates.ContainsKey(chartType))
            {
                throw new Exception("Chart type " + chartType + " not found in " + _dataTemplates);
            }
            return _dataTemplates[chartType];
        }

        private void InitDictionary()
        {
            _dataTemplates = new Dictionary<ChartTypes, DataTemplate>
            {
                {ChartTypes.Cartesian, CartesianDataTemplate},
                {ChartTypes.Pie, PieDataTemplate},
                {ChartTypes.Radar, RadarDataTemplate}
            };
            _isInit = true;
        }


    }
}
