// Stand-in for Actipro's ribbon control library: the typed parameter that a value-picking ribbon
// control passes to its command.
namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// The parameter of a command run by a control that picks a value of type
    /// <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class ValueCommandParameter<T> : IValueCommandParameter
    {
        private readonly T m_emptyValue;

        /// <summary>
        /// Creates a parameter whose values are the default of <typeparamref name="T"/>.
        /// </summary>
        public ValueCommandParameter()
            : this(default(T))
        {
        }

        /// <summary>
        /// Creates a parameter whose values start as the given empty value, which also stands for
        /// a null given through <see cref="IValueCommandParameter"/>.
        /// </summary>
        /// <param name="emptyValue">The value that means "no value".</param>
        protected ValueCommandParameter(T emptyValue)
        {
            m_emptyValue = emptyValue;
            Value = emptyValue;
            PreviewValue = emptyValue;
            UpdatedValue = emptyValue;
        }

        /// <summary>
        /// Whether a handler has filled in the current value.
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// The picked value.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// The value to show for a moment without applying it.
        /// </summary>
        public T PreviewValue { get; set; }

        /// <summary>
        /// The current value that a handler reports back to the control.
        /// </summary>
        public T UpdatedValue { get; set; }

        object IValueCommandParameter.Value
        {
            get { return Value; }
        }

        object IValueCommandParameter.PreviewValue
        {
            get { return PreviewValue; }
        }

        object IValueCommandParameter.UpdatedValue
        {
            get { return UpdatedValue; }
            set { UpdatedValue = value == null ? m_emptyValue : (T)value; }
        }
    }
}
