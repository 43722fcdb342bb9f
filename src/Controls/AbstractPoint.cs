/*
 * Base for positioned, named points carrying drawing flags and an optional attached element;
 * subclasses set the protected fields and may override Name, X and Y.
 */
using System.Windows.Controls;
using System.Windows;

namespace BoardToolbox.Controls
{
    public abstract class AbstractPoint
    {

        /// <summary>
        /// Coordinates default to 0 until a subclass constructor or the X and Y setters assign
        /// them.
        /// </summary>
        protected double x = 0;
        protected double y = 0;
        protected string name;

        public virtual string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Marks whether the point should be shown; AreaTriPoint flips it between an area bubble
        /// and its member points.
        /// </summary>
        private bool mustBeDrawn = false;
        public bool MustBeDrawn
        {
            get
            {
                return mustBeDrawn;
            }
            set
            {
                mustBeDrawn = value;
            }
        }

        private bool drawn = false;
        public bool Drawn
        {
            get
            {
                return drawn;
            }
            set
            {
                drawn = value;
            }
        }

        /// <summary>
        /// Holds the element placed for this point, null until assigned.
        /// </summary>
        private FrameworkElement button = null;
        public FrameworkElement Button
        {
            get
            {
                return button;
            }
            set
            {
                button = value;
            }
        }

        public virtual double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public virtual double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }
    }
}
