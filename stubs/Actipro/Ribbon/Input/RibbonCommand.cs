// Stand-in for Actipro's ribbon control library: the routed command that ribbon controls run,
// carrying a label, two images and a description.
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Input
{
    /// <summary>
    /// A routed command with the label, images and description that the ribbon controls show for
    /// it. It runs through the command bindings of the elements, as any routed command. The
    /// stand-in shows no images, so it keeps none.
    /// </summary>
    public class RibbonCommand : RoutedUICommand
    {
        private readonly string m_description;

        /// <summary>
        /// Creates a command without a label.
        /// </summary>
        /// <param name="name">The name of the command.</param>
        /// <param name="ownerType">The type that registers the command.</param>
        public RibbonCommand(string name, Type ownerType)
            : this(name, ownerType, string.Empty, null, null, null)
        {
        }

        /// <summary>
        /// Creates a command with a label.
        /// </summary>
        /// <param name="name">The name of the command.</param>
        /// <param name="ownerType">The type that registers the command.</param>
        /// <param name="label">The text that the controls show for the command.</param>
        public RibbonCommand(string name, Type ownerType, string label)
            : this(name, ownerType, label, null, null, null)
        {
        }

        /// <summary>
        /// Creates a command with a label and images.
        /// </summary>
        /// <param name="name">The name of the command.</param>
        /// <param name="ownerType">The type that registers the command.</param>
        /// <param name="label">The text that the controls show for the command.</param>
        /// <param name="imageSourceLarge">The large image: an <see cref="ImageSource"/>, the path of an image, or null.</param>
        /// <param name="imageSourceSmall">The small image: an <see cref="ImageSource"/>, the path of an image, or null.</param>
        public RibbonCommand(string name, Type ownerType, string label, object imageSourceLarge, object imageSourceSmall)
            : this(name, ownerType, label, imageSourceLarge, imageSourceSmall, null)
        {
        }

        /// <summary>
        /// Creates a command with a label, images and a description.
        /// </summary>
        /// <param name="name">The name of the command.</param>
        /// <param name="ownerType">The type that registers the command.</param>
        /// <param name="label">The text that the controls show for the command.</param>
        /// <param name="imageSourceLarge">The large image: an <see cref="ImageSource"/>, the path of an image, or null.</param>
        /// <param name="imageSourceSmall">The small image: an <see cref="ImageSource"/>, the path of an image, or null.</param>
        /// <param name="description">The longer text that explains the command.</param>
        public RibbonCommand(string name, Type ownerType, string label, object imageSourceLarge, object imageSourceSmall, string description)
            : base(label ?? string.Empty, name, ownerType)
        {
            m_description = description;
        }

        /// <summary>
        /// The longer text that explains the command; null when there is none.
        /// </summary>
        public string Description
        {
            get { return m_description; }
        }
    }
}
