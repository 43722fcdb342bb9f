// Stand-in for the Infragistics WPF 12.1 summaries (SummaryCalculator, SummaryDefinition,
// SummaryResult), written from the way BoardToolbox defines, subclasses and reads them. The grid
// runs each definition's calculator over the data records of every record collection the summary
// is shown for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Calculates a summary: BeginCalculation, then Aggregate for each value, then EndCalculation.
    /// </summary>
    public abstract class SummaryCalculator
    {
        /// <summary>The name of the calculation.</summary>
        public abstract string Name { get; }

        /// <summary>A description of the calculation.</summary>
        public abstract string Description { get; }

        /// <summary>Whether values of <paramref name="dataType"/> can be summarized; when not, no calculation runs.</summary>
        public abstract bool CanProcessDataType(Type dataType);

        /// <summary>Starts a calculation for <paramref name="summaryResult"/>.</summary>
        public abstract void BeginCalculation(SummaryResult summaryResult);

        /// <summary>Takes in the value of the source field of <paramref name="record"/>.</summary>
        public abstract void Aggregate(object dataValue, SummaryResult summaryResult, Record record);

        /// <summary>Ends the calculation and returns the summary value.</summary>
        public abstract object EndCalculation(SummaryResult summaryResult);
    }

    /// <summary>
    /// A summary calculated over the values of one field.
    /// </summary>
    public class SummaryDefinition
    {
        internal FieldLayout Owner { get; set; }

        /// <summary>A key that identifies the summary.</summary>
        public string Key { get; set; }

        /// <summary>The calculator that computes the value.</summary>
        public SummaryCalculator Calculator { get; set; }

        /// <summary>The name of the field whose values are summarized.</summary>
        public string SourceFieldName { get; set; }

        /// <summary>The format of the shown value, such as "{0}".</summary>
        public string StringFormat { get; set; }

        /// <summary>Where the summary is placed in its row.</summary>
        public SummaryPosition Position { get; set; }

        /// <summary>
        /// Calculates the summary again, for instance after the values it depends on changed.
        /// </summary>
        public void Refresh()
        {
            if (Owner != null)
            {
                Owner.OnSummariesChanged();
            }
        }
    }

    /// <summary>
    /// The summary definitions of a field layout. Changing it calculates the summaries again.
    /// </summary>
    public class SummaryDefinitionCollection : FieldLayoutItemCollection<SummaryDefinition>
    {
        internal SummaryDefinitionCollection(FieldLayout owner)
            : base(owner, (definition, layout) => definition.Owner = layout)
        {
        }

        /// <summary>Asks the grid to calculate the summaries again.</summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            Owner.OnSummariesChanged();
        }
    }

    /// <summary>
    /// The value of a summary for one record collection.
    /// </summary>
    public class SummaryResult
    {
        private readonly Field m_SourceField;
        private readonly SummaryResultCollection m_ParentCollection;

        internal SummaryResult(Field sourceField, SummaryResultCollection parentCollection)
        {
            m_SourceField = sourceField;
            m_ParentCollection = parentCollection;
        }

        /// <summary>The field whose values were summarized.</summary>
        public Field SourceField
        {
            get { return m_SourceField; }
        }

        /// <summary>The results of the record collection this result belongs to.</summary>
        public SummaryResultCollection ParentCollection
        {
            get { return m_ParentCollection; }
        }

        /// <summary>The value the calculator returned.</summary>
        public object Value { get; internal set; }
    }

    /// <summary>
    /// The summary results of one record collection.
    /// </summary>
    public class SummaryResultCollection : IEnumerable<SummaryResult>
    {
        private readonly RecordCollectionBase m_Records;
        private readonly List<SummaryResult> m_Results = new List<SummaryResult>();

        internal SummaryResultCollection(RecordCollectionBase records)
        {
            m_Records = records;
        }

        /// <summary>The records the results summarize.</summary>
        public RecordCollectionBase Records
        {
            get { return m_Records; }
        }

        /// <summary>Enumerates the results.</summary>
        public IEnumerator<SummaryResult> GetEnumerator()
        {
            return m_Results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(SummaryResult result)
        {
            m_Results.Add(result);
        }
    }
}
