using System;
using System.Globalization;
using System.Windows;
using BoardSharedStructures;


namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Convertisseur donnant la visibilité des autres boutons selon la visibilité du bouton de valeur suggérée.
    /// </summary>
    public class DXSuggestedValueVisibilityConverter : DXBaseMultiBindingConverter<DXSuggestedValueVisibilityConverter>
    {
        #region Public Methods and Operators

        /// <summary>
        /// Visible only when the cell has a value that carries a suggested value. A missing value
        /// counts as collapsed.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            return (null != value) && (null != value.SuggestedValue) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
