using System;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// A part of a control that can be formatted on its own (title, legend, axis ...). Its
    /// settings are the configuration properties whose names start with
    /// <see cref="PropertyName"/>, for example "Title" + "FontSize".
    /// </summary>
    public class FormattingObject
    {
        private static readonly FormattingObject _entireControl = new FormattingObject(string.Empty, Localize.Me("Entire control"));

        /// <summary>
        /// The part whose name is its own prefix.
        /// </summary>
        public FormattingObject(string propertyName)
            : this(propertyName, Localize.Me(propertyName))
        {
        }

        /// <summary>
        /// The part <paramref name="propertyName"/>, shown to the user as
        /// <paramref name="displayedName"/>.
        /// </summary>
        public FormattingObject(string propertyName, string displayedName)
        {
            PropertyName = propertyName;
            DisplayedName = displayedName;
        }

        /// <summary>
        /// The choice that stands for the whole control rather than one of its parts.
        /// </summary>
        public static FormattingObject EntireControl
        {
            get { return _entireControl; }
        }

        /// <summary>
        /// Prefix of the configuration properties of this part.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Name shown to the user.
        /// </summary>
        public string DisplayedName { get; private set; }

        /// <summary>
        /// The displayed name, which pickers show.
        /// </summary>
        public override string ToString()
        {
            return DisplayedName;
        }
    }
}
