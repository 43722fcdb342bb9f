using System;
using System.Windows.Controls;
using Infragistics.Windows.Editors;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Classe dell'editor
    /// </summary>
    public class XamBoardEditor : ValueEditor
    {
        /// <summary>
        /// Ritorna un bool indicante se la dimensione dipende dal valore
        /// </summary>
        /// <param name="orientation">Orientamento</param>
        /// <returns>True o False</returns>
        public override bool IsExtentBasedOnValue(Orientation orientation)
        {
            // Returning false keeps cell size independent of the value shown.
            return false;
        }

        /// <summary>
        /// Ritorna un bool indicante se l'editor può editare questo tipo
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <returns>True o False</returns>
        public override bool CanEditType(Type type)
        {
            // Accepts every type, so this editor can be assigned to any field.
            return true;
        }

        /// <summary>
        /// Ritorna un bool indicante se l'editor può renderizzare questo tipo
        /// </summary>
        /// <param name="type">Tipo</param>
        /// <returns>True o False</returns>
        public override bool CanRenderType(Type type)
        {
            return true;
        }
    }
}
