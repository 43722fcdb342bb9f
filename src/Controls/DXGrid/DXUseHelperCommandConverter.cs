using System;
using System.Windows;
using System.Globalization;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Convertisseur pour savoir si la logique d'aide est appliquée.
    /// </summary>
    public class DXUseHelperCommandConverter : DXBaseMultiBindingConverter<DXUseHelperCommandConverter>
    {
        #region Public Methods and Operators

        /// <summary>
        /// Retourne vrai si la logique d'aide est appliquée, faux sinon. 
        /// </summary>
        /// <param name="values">
        /// [Obligatoire] [Type = RowData] Cellule donnant accès à la DataRowView
        /// [Obligatoire] [Position = 1] [Type = GridColumn] Colonne de la grille dont la propriété est convertie
        /// </param>
        /// <param name="targetType">Type de la propriété cible.</param>
        /// <param name="parameter">Non utilisé.</param>
        /// <param name="culture">Culture cible du convertisseur.</param>
        /// <returns>True/False selon si la logique d'aide est appliquée.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns null rather than false when there is no value. A bool target then gets its
            // fallback rather than an explicit false.
            var value = GetValueFromDataRowView(values);
            if (null == value)
            {
                return null;
            }

            // Reads the flag from the Owner, so a value without an Owner throws here.
            return value.Owner.UseHelperCommand;
        }

        #endregion
    }
}
