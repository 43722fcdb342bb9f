/*
 * Plain holder for a Low and a High double value.
 */
namespace BoardToolbox.Controls
{
    public class LowHigh
    {
        public double Low { get; set; }
        public double High { get; set; }

        public LowHigh()
        {
        }
    }
}
