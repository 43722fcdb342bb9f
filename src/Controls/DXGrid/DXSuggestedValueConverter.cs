using System;
using System.Windows;
using System.Globalization;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Retourne la valeur suggérée.
    /// </summary>
    public class DXSuggestedValueConverter : DXBaseMultiBindingConverter<DXSuggestedValueConverter>
    {
        #region Public Methods and Operators

        /// <summary>
        /// Calcule le résultat.
        /// </summary>
        /// <param name="values">
        /// [Obligatoire] [Type = RowData] Cellule donnant accès à la DataRowView
        /// [Obligatoire] [Position = 1] [Type = GridColumn] Colonne de la grille dont la propriété est convertie
        /// </param>
        /// <param name="targetType">Type de la propriété cible.</param>
        /// <param name="parameter">Non utilisé.</param>
        /// <param name="culture">Culture cible du convertisseur.</param>
        /// <returns>La valeur suggérée.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value means the cell has no data, so the binding gets null and no suggested
            // value.
            var value = GetValueFromDataRowView(values);
            if (null == value)
            {
                return null;
            }

            return value.SuggestedValue;
        }

        #endregion
    }
}
