/*
 * Base for header converters that builds one semi-transparent white vertical gradient brush when
 * the first instance is created and keeps it in a static field. Derived converters can then reuse
 * that brush without building their own.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Fonctionnalité commune les classes converter "flat" de headers.
    /// </summary>
    public abstract class AbstractFlatHeaderConverter<T> : BaseConverter<T> where T : class, new()
    {
        #region Protected Fields

        /// <summary>
        /// The field is static in a generic class, so each closed type gets its own brush.
        /// DXDEViewHeaderVisibilityConverter and DXDEViewGroupVisibilityConverter therefore each
        /// hold a separate brush.
        /// </summary>
        protected static LinearGradientBrush _gradient;

        #endregion Protected Fields

        #region Protected Constructors

        protected AbstractFlatHeaderConverter()
        {
            if (null == _gradient)
            {
                ColorConverter converter = new ColorConverter();
                _gradient = new LinearGradientBrush();
                // The points are relative to the painted area, so x = 0.5 with y going from 0 to 1
                // draws the gradient straight from top to bottom.
                _gradient.StartPoint = new Point(0.5, 0);
                _gradient.EndPoint = new Point(0.5, 1); 
                _gradient.GradientStops.Add(new GradientStop((Color)converter.ConvertFrom("#89FFFFFF"), 0d));
                _gradient.GradientStops.Add(new GradientStop((Color)converter.ConvertFrom("#00FFFFFF"), 0.533));
                _gradient.GradientStops.Add(new GradientStop((Color)converter.ConvertFrom("#6BFFFFFF"), 0.364));
            }
        }

        #endregion Protected Constructors
    }
}
