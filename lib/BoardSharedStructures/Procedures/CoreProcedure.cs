using System;
using System.Runtime.Serialization;
using BoardSharedStructures;

namespace Procedures
{
    /// <summary>
    /// A procedure of the capsule, as a control refers to it: which procedure, on which database.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = ValueStringConstants.DataContractNameSpace)]
    [KnownType(typeof(OnOpenCoreProcedure))]
    [KnownType(typeof(PagerTriggerCoreProcedure))]
    public class CoreProcedure
    {
        /// <summary>
        /// Creates a reference to no procedure.
        /// </summary>
        public CoreProcedure()
        {
        }

        /// <summary>
        /// Identifier of the procedure in its capsule.
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// The description shown to the user.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The database the procedure runs on unless its steps name another.
        /// </summary>
        [DataMember]
        public string DefaultDatabase { get; set; }

        /// <summary>
        /// Two references are equal when they name the same procedure.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CoreProcedure;
            return other != null && other.GetType() == GetType() && other.ID == ID;
        }

        /// <summary>
        /// Hash of the procedure identifier.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        /// <summary>
        /// The description.
        /// </summary>
        public override string ToString()
        {
            return Description ?? string.Empty;
        }
    }
}
