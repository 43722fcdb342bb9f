// Stand-in for DevExpress's WPF grid: a three-state switch where Default defers to the owner.
namespace DevExpress.Utils
{
    /// <summary>
    /// A yes/no setting that can also leave the decision to its owner (a column deferring to
    /// its view, for example).
    /// </summary>
    public enum DefaultBoolean
    {
        /// <summary>The owner's setting applies.</summary>
        Default,
        /// <summary>Yes.</summary>
        True,
        /// <summary>No.</summary>
        False
    }
}
