using System;

namespace BoardClientLibrary
{
    /// <summary>
    /// How the words of a CutIron search combine.
    /// </summary>
    public enum CutIronLogicalOperator
    {
        /// <summary>
        /// The whole text is searched as one phrase.
        /// </summary>
        And,

        /// <summary>
        /// Each word is searched on its own and the results are joined.
        /// </summary>
        Or,
    }
}
