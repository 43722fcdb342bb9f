/*
 * Builds the summary shown for a group in an Infragistics data grid. The grid calls
 * BeginCalculation, which clears the kept cell and the brush counts, then Aggregate for each
 * record, then EndCalculation. Aggregate works only when the layout aligns left: for label rows in
 * alert blocks it counts cells by the alert brush their value maps to, and for data or
 * initial-distribution rows outside titled-header columns it keeps the latest cell. EndCalculation
 * turns that cell into a SummaryValue whose Summary is the row of alert circles and counts built
 * by GenerateSummary.
 */
using BoardSharedStructures;
using BoardUtilities.Globalization;
using Infragistics.Windows.DataPresenter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    internal class DWTotalCalculator : SummaryCalculator
    {
        /// <summary>
        /// Latest data cell seen in the current group; stays null when none was seen.
        /// </summary>
        private BoardDataViewValue m_Value;
        /// <summary>
        /// Number of label cells per alert brush for the current group, recreated by
        /// BeginCalculation.
        /// </summary>
        private Dictionary<Brush, int> m_InnerValues;

        private readonly CoreLayout m_Layout;
        private readonly BoardUtilities.BoardDataTable m_Table;
        private readonly DataViewConfigurationProperties m_Properties;
        private readonly bool m_isUsingAlerts;

        public DWTotalCalculator(CoreLayout layout, BoardUtilities.BoardDataTable table, DataViewConfigurationProperties properties, bool isUsingAlerts)
            : base()
        {
            m_Layout = layout;
            m_Properties = properties;
            m_Table = table;
            m_isUsingAlerts = isUsingAlerts;
        }

        public override void Aggregate(object dataValue, SummaryResult summaryResult, Record record)
        {
            BoardDataViewValue cell = dataValue as BoardDataViewValue;

            if (cell != null && cell.RowAttribute != null && m_Layout.Align == BoardUtilities.AlignDirection.Left)
            {
                if (cell.ColumnAttribute != null)
                {
                    if (cell.RowAttribute.LTVGtype == LTVGenum.Label)
                    {
                        Block block = m_Layout.GetBlockByID(cell.ColumnAttribute.BlockID);

                        if (block != null && block.AlertType != BoardUtilities.AlertTypeEnum.None)
                        {
                            BoardDataViewValue realCell = cell;

                            // When the alert is driven by another block present in the layout, the
                            // value comes from that block's matching cell in the table.
                            if (m_Layout.Blocks.ContainsKey(block.AlertByBlockID))
                            {
                                realCell = m_Table.FindCellBasedOnBlockID(cell, block.AlertByBlockID);
                            }

                            // An empty original value is read as "0"; text that does not parse as
                            // a number is not counted.
                            String value = (realCell.OriginalValue.ToString() == string.Empty ? "0" : realCell.OriginalValue.ToString());

                            double number;

                            if (value.BoardTryParseNumber(out number))
                            {
                                // Example: three label cells mapping to red, red and green leave
                                // the counts {red: 2, green: 1}.
                                Brush currentBrush = AlertUtils.GetBrushBasedOnValue(block.FirstAlert, number);

                                if (!(m_InnerValues.ContainsKey(currentBrush)))
                                {
                                    m_InnerValues.Add(currentBrush, 1);
                                }
                                else
                                {
                                    m_InnerValues[currentBrush] = m_InnerValues[currentBrush] + 1;
                                }
                            }
                        }
                    }

                    if (cell.RowAttribute.LTVGtype == LTVGenum.Data || cell.RowAttribute.LTVGtype == LTVGenum.InitialDistribution)
                    {
                        if (cell.ColumnAttribute.LTVGtype != LTVGenum.TitledHeader)
                        {
                            // Later matching cells overwrite earlier ones, so the last one
                            // aggregated is the one summarized.
                            m_Value = cell;
                        }
                    }
                }
            }
        }

        public override void BeginCalculation(SummaryResult summaryResult)
        {
            m_Value = null;
            m_InnerValues = new Dictionary<Brush, int>();
        }

        public override bool CanProcessDataType(Type dataType)
        {
            return true;
        }

        private FrameworkElement GenerateSummary()
        {
            // No panel is built without a kept cell, when group-by alerts are disabled in the
            // properties, or when the cell's block has no alert.
            if (m_Value != null && m_Value.ColumnAttribute != null && !m_Properties.DisableGroupByAlerts)
            {
                Block block = m_Layout.GetBlockByID(m_Value.ColumnAttribute.BlockID);

                if (block != null && block.AlertType != BoardUtilities.AlertTypeEnum.None)
                {
                    StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };

                    BrushWrapperEnumerator enumerator = new BrushWrapperEnumerator(block.FirstAlert);

                    // Brushes are listed in the enumerator's order for the block's first alert,
                    // and only those that were counted get a circle followed by their number.
                    while (enumerator.MoveNext())
                    {
                        BrushWrapper wrapper = enumerator.Current;

                        if (m_InnerValues.ContainsKey(wrapper.Brush))
                        {
                            panel.Children.Add(new AlertCircle(wrapper.Brush) { Width = 12, Margin = new Thickness(0, 0, 1, 0) });
                            panel.Children.Add(new TextBlock() { Text = m_InnerValues[wrapper.Brush].ToString(), Margin = new Thickness(0, 0, 5, 0) });
                        }
                    }

                    return panel;
                }
            }

            return null;
        }

        public override object EndCalculation(SummaryResult summaryResult)
        {
            if (m_Value == null)
            {
                return null;
            }

            SummaryValue value = new SummaryValue();

            value.Summary = GenerateSummary();
            value.FormattedValue = m_Value.FormattedValue;
            // With alerts in use the cell's own color is kept; otherwise the configured group-by
            // foreground applies.
            value.ForeColor = (m_isUsingAlerts ? m_Value.ForeColor : m_Properties.GroupByForeground);
            value.RowAttribute = m_Value.RowAttribute;
            value.ColumnAttribute = m_Value.ColumnAttribute;

            return value;
        }

        public override string Description
        {
            get { return "MyCalculator"; }
        }

        public override string Name
        {
            get { return "MyCalculator"; }
        }
    }
}
