/*
 * Holds window edges as four ints, filled by User32.GetWindowRect.
 */
namespace BoardToolbox.Controls
{
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;        
    };
}
