/*
 * Serialisable pair of a drill level and the drill action to run, with a constructor that accepts
 * the level as either a number or text.
 */
namespace DravaBex.Controls
{
    using System.Runtime.Serialization;

    using BoardSharedStructures;

    /// <summary>
    /// KnownType lets the data contract serializer handle the AbstractDrillDownAction held in
    /// DrillAction.
    /// </summary>
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    [KnownType(typeof(AbstractDrillDownAction))]
    public class SLDrillDownAction
    {
        [DataMember]
        public int DrillLevel { get; set; }

        [DataMember]
        public AbstractDrillDownAction DrillAction { get; set; }

        public SLDrillDownAction() { }
        /// <summary>
        /// An int level is used as it is, and a string is parsed with a failed parse leaving 0.
        /// Null or any other type also leaves 0, so "3" gives 3, while "abc" and the double 3.0
        /// both give 0.
        /// </summary>
        public SLDrillDownAction(object level, AbstractDrillDownAction action)
        {
            if (level != null)
            {
                if (level is int)
                {
                    this.DrillLevel = (int)level;
                }
                else if (level is string)
                {
                    int n = 0;
                    int.TryParse((string)level, out n);
                    this.DrillLevel = n;
                }
            }
            this.DrillAction = action;
        }
    }
}
