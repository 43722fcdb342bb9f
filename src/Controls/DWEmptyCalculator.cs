/*
 * Summary calculator that accepts every data type, ignores every value and returns null from
 * EndCalculation, so a summary using it shows nothing.
 */
using Infragistics.Windows.DataPresenter;
using System;

namespace BoardToolbox.Controls
{
    internal class DWEmptyCalculator : SummaryCalculator
    {
        public override void Aggregate(object dataValue, SummaryResult summaryResult, Record record)
        { }

        public override void BeginCalculation(SummaryResult summaryResult)
        { }

        public override bool CanProcessDataType(Type dataType)
        {
            return true;
        }

        public override string Description
        {
            get { return "MyEmptyCalculator"; }
        }

        public override string Name
        {
            get { return "MyEmptyCalculator"; }
        }

        /// <summary>
        /// Aggregate gathers nothing, so null is the only result.
        /// </summary>
        public override object EndCalculation(SummaryResult summaryResult)
        {
            return null;
        }
    }
}
