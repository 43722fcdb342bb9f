using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The design surface of a screen: holds the screen's controls, their selection, the undo
    /// stack, and the editing commands (align, resize, delete, paste). The surface is also the
    /// screen's ATO container.
    /// </summary>
    public interface IBoardPageDesigner : IInputElement, IATOContainer
    {
        /// <summary>
        /// The undo and redo history of the surface.
        /// </summary>
        CommandStack CmdStack { get; }

        /// <summary>
        /// The screen shown on the surface.
        /// </summary>
        Screen OwnerScreen { get; }

        /// <summary>
        /// The controls placed directly on the surface.
        /// </summary>
        IList Children { get; }

        /// <summary>
        /// The controls of the surface, those inside containers included.
        /// </summary>
        List<UIElement> AllChildren { get; }

        /// <summary>
        /// The controls that come from the screen's template.
        /// </summary>
        List<IBoardToolboxControl> ScreenTemplateControls { get; }

        /// <summary>
        /// The element on which the controls are actually drawn.
        /// </summary>
        FrameworkElement TrueCanvas { get; }

        /// <summary>
        /// Whether the controls may refresh: false while a pager of the surface has no element.
        /// </summary>
        bool EnablesRefresh { get; }

        /// <summary>
        /// The screen the controls on the clipboard were copied from.
        /// </summary>
        Guid CopyFromScreen { get; set; }

        /// <summary>
        /// The context menu of the surface.
        /// </summary>
        ContextMenu ContextMenu { get; set; }

        /// <summary>
        /// Raised before the context menu of the surface opens.
        /// </summary>
        event ContextMenuEventHandler ContextMenuOpening;

        /// <summary>
        /// Raised when the selected controls change.
        /// </summary>
        event EventHandler SelectionChanged;

        /// <summary>
        /// The selected controls.
        /// </summary>
        ReadOnlyCollection<UIElement> GetSelectedElements();

        /// <summary>
        /// Selects <paramref name="element"/> alone.
        /// </summary>
        void SelectControl(UIElement element);

        /// <summary>
        /// Adds the controls held by <paramref name="data"/> (dragged or pasted) to the surface.
        /// </summary>
        void AddObject(DataObject data);

        /// <summary>
        /// Removes <paramref name="element"/> from the surface.
        /// </summary>
        void DeleteObject(UIElement element);

        /// <summary>
        /// Whether the clipboard holds controls that can be pasted here.
        /// </summary>
        bool CanPaste();

        /// <summary>
        /// Whether enough controls are selected to align them.
        /// </summary>
        bool CanAlign();

        /// <summary>
        /// Aligns the left edges of the selected controls.
        /// </summary>
        void AlignLefts();

        /// <summary>
        /// Aligns the horizontal centres of the selected controls.
        /// </summary>
        void AlignCenters();

        /// <summary>
        /// Aligns the right edges of the selected controls.
        /// </summary>
        void AlignRights();

        /// <summary>
        /// Aligns the top edges of the selected controls.
        /// </summary>
        void AlignTops();

        /// <summary>
        /// Aligns the vertical centres of the selected controls.
        /// </summary>
        void AlignMiddles();

        /// <summary>
        /// Aligns the bottom edges of the selected controls.
        /// </summary>
        void AlignBottoms();

        /// <summary>
        /// Gives the selected controls the same width.
        /// </summary>
        void MakeSameWidth();

        /// <summary>
        /// Gives the selected controls the same height.
        /// </summary>
        void MakeSameHeight();

        /// <summary>
        /// Gives the selected controls the same width and height.
        /// </summary>
        void MakeSameBoth();

        /// <summary>
        /// Marks every layout of the surface as drawn.
        /// </summary>
        void MarkAllLayoutsAsRendered();

        /// <summary>
        /// Tells the controls of the screen that its layouts are about to be invalidated (all but
        /// <paramref name="doNotInvalidateThisLayout"/>; only those of
        /// <paramref name="invalidateOnlyThisDb"/> when it is set).
        /// </summary>
        void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb);

        /// <summary>
        /// Invalidates the layouts of the screen (all but
        /// <paramref name="doNotInvalidateThisLayout"/>; only those of
        /// <paramref name="invalidateOnlyThisDb"/> when it is set), so they run again.
        /// </summary>
        void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb);
    }
}
