/*
 * Holds a set of grid templates and styles as plain settable properties. There are control
 * templates for cell display and editing, cell styles, and data templates for headers and row
 * indicators. It has no logic of its own: whatever creates an instance fills the properties and
 * other code reads them back, and any property never assigned stays null.
 */
using System.Windows;
using System.Windows.Controls;
namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// The Styles and Templates for DX were put here since they cannot be put in the xaml
    /// </summary>
    public class DXStylesAndTemplates
    {
        public ControlTemplate MultipleImagesDisplayTemplate { get; set; }
        public ControlTemplate CustomDisplayTemplate { get; set; }
        public ControlTemplate PrePostDisplayTemplate { get; set; }
        public ControlTemplate PrePostCirclesDisplayTemplate { get; set; }
        public ControlTemplate CirclesDisplayTemplate { get; set; }
        public ControlTemplate ImagesDisplayTemplate { get; set; }
        public ControlTemplate CheckboxDisplayTemplate { get; set; }
        public ControlTemplate BodoColumnDisplayTemplate { get; set; }
        public ControlTemplate TooltipByDefaultDisplayTemplate { get; set; }
        /// <summary>
        /// Style properties set values on an existing control, while the ControlTemplate properties
        /// above replace a control's visual tree.
        /// </summary>
        public Style CustomFontCellStyle { get; set; }
        public Style LightCellStyle { get; set; }
        public Style BorderCellStyle { get; set; }
        public Style BorderlessCustomFontCellStyle { get; set; }
        public ControlTemplate NewItemRowEditTemplate { get; set; }
        public ControlTemplate ButtonNewItemRowEditTemplate { get; set; }
        /// <summary>
        /// DataTemplate properties describe how a data object is shown rather than how a control
        /// looks.
        /// </summary>
        public DataTemplate WrapHeaderTemplate { get; set; }
        public DataTemplate NoWrapHeaderTemplate { get; set; }
        public DataTemplate DrilldownRowIndicatorTemplate { get; set; }
        public DataTemplate ProceduresRowIndicatorTemplate { get; set; }
        public ControlTemplate EditRelationshipsTemplate { get; set; }
        public ControlTemplate BlobImagesDisplayTemplate { get; set; }
        public ControlTemplate LogicBlobImagesDisplayTemplate { get; set; }
        public ControlTemplate DefaultBlobTemplate { get; set; }
        public ControlTemplate EditableBlobTemplate { get; set; }
        public ControlTemplate CalcEditorTemplate { get; set; }
    }
}
