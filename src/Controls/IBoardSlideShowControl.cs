/*
 * Single-method contract: MoveToNext, with no arguments and no result.
 */
#region Using Directives


#endregion

namespace BoardToolbox.Controls
{
    public interface IBoardSlideShowControl
    {
        void MoveToNext();
    }
}
