// Stand-in for Actipro's ribbon control library: the parameter of a command whose value is a
// number.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks a number. NaN means "no value".
    /// </summary>
    public class DoubleValueCommandParameter : ValueCommandParameter<double>
    {
        /// <summary>
        /// Creates a parameter whose values are all NaN.
        /// </summary>
        public DoubleValueCommandParameter()
            : base(double.NaN)
        {
        }
    }
}
