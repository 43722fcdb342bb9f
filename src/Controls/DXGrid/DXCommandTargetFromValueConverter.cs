using System;
using System.Windows;
using System.Globalization;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Convertisseur utilisé comme paramètre des commandes hempt et suggested value. 
    /// </summary>
    public class DXCommandTargetFromValueConverter : DXBaseMultiBindingConverter<DXCommandTargetFromValueConverter>
    {
        /// <summary>
        /// Retourne l'objet sur lequel s'applique la commande.
        /// </summary>
        /// <param name="values">
        /// [Obligatoire] [Type = RowData] Cellule donnant accès à la DataRowView
        /// [Obligatoire] [Position = 1] [Type = GridColumn] Colonne de la grille dont la propriété est convertie
        /// </param>
        /// <param name="targetType">Type de la propriété cible.</param>
        /// <param name="parameter">Non utilisé.</param>
        /// <param name="culture">Culture cible du convertisseur.</param>
        /// <returns>L'objet auquel s'applique la commande.</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value means there is nothing to target, so the command gets a null parameter.
            var value = GetValueFromDataRowView(values);
            if (null == value)
            {
                return null;
            }

            // The command acts on the value's Owner, not on the cell value itself.
            return value.Owner;
        }
    }
}
