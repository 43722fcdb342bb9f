/*
 * Undo/redo command items for the board designer, each a CommandItem driven by a CommandStack
 * through Undo, Redo, Merge and NeedsStackClearing. Controls are identified by their Guid IDs and
 * looked up again in the designer each time a command is undone or redone, either through
 * FindInDesigner or through a recursive search for a container by ID. The container add/remove
 * command stores each control as a XAML string and rebuilds it with XamlReader, re-saving the
 * string whenever a control is taken out so that a later re-add restores its latest state. The
 * move/resize, chart-type and formatting commands keep before and after values and apply one or
 * the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using System.Linq;

namespace BoardToolbox
{
    /// <summary>
    /// Records controls added to and/or removed from one container, so Undo removes what was added
    /// and re-adds what was removed, and Redo does the reverse.
    /// </summary>
    class StrokesAddedOrRemovedContainer : CommandItem
    {
        /// <summary>
        /// XAML of each added control keyed by the control's ID; Undo/Redo rebuild controls from
        /// these strings, and RemoveFromContainer and Merge overwrite entries with fresher XAML.
        /// </summary>
        private Hashtable _addedXaml;
        private Hashtable _removedXaml;
        /// <summary>
        /// The element collections as passed in; Merge reads another item's _removed to learn which
        /// controls that item took out.
        /// </summary>
        private Collection<UIElement> _added = null;
        private Collection<UIElement> _removed = null;
        /// <summary>
        /// True whenever a removed collection was passed, even an empty one.
        /// </summary>
        private bool _NeedsStackClearing = false;
        /// <summary>
        /// The container is kept only by ID, and GetContainer finds it in the designer tree on
        /// every use.
        /// </summary>
        private Guid _containerID;

        public override bool NeedsStackClearing
        {
            get { return _NeedsStackClearing; }
        }

        /// <summary>
        /// The container argument supplies only its ID. A null removed collection makes a pure add.
        /// Null elements are skipped, and the same control ID appearing twice in one collection
        /// makes Hashtable.Add throw.
        /// </summary>
        public StrokesAddedOrRemovedContainer(CommandStack commandStack, Collection<UIElement> added, BoardBaseContainerControl container, Collection<UIElement> removed = null)
            : base(commandStack)
        {
            _containerID = container.ID;
            _addedXaml = new Hashtable();
            _removedXaml = new Hashtable();
            _added = added;
            if (_added != null)
            {
                foreach (UIElement el in _added)
                {
                    if (el != null)
                    {
                        if (el is BoardToolboxControl)
                        {
                            // The XAML is captured here at construction, so it holds the control's
                            // state at the moment the command is recorded.
                            _addedXaml.Add(((BoardToolboxControl)el).ID, XamlWriter.Save(el));
                        }
                        else
                        {
                            // An element that is not a BoardToolboxControl is treated as a
                            // wrapper: the container found by ID unwraps it through
                            // GetUserDroppedObject, and the inner control supplies both the key
                            // and the XAML.
                            _addedXaml.Add(((BoardToolboxControl)GetContainer().GetUserDroppedObject((FrameworkElement)el)).ID, XamlWriter.Save(GetContainer().GetUserDroppedObject((FrameworkElement)el)));
                        }
                    }
                }
            }
            _removed = removed;
            if (_removed != null)
            {
                _NeedsStackClearing = true;
                foreach (UIElement el in _removed)
                {
                    if (el != null)
                    {
                        if (el is BoardToolboxControl)
                        {
                            _removedXaml.Add(((BoardToolboxControl)el).ID, XamlWriter.Save(el));
                        }
                        else
                        {
                            _removedXaml.Add(((BoardToolboxControl)GetContainer().GetUserDroppedObject((FrameworkElement)el)).ID, XamlWriter.Save(GetContainer().GetUserDroppedObject((FrameworkElement)el)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the search from the page designer's top-level children.
        /// </summary>
        protected BoardBaseContainerControl GetContainer()
        {
            return GetContainer(_commandStack.PageDesigner.Children);
        }

        /// <summary>
        /// Depth-first search. For a container, the controls unwrapped from its control list are
        /// searched before the container's own ID is checked. For example, if outer container A
        /// holds container B with the wanted ID, the recursion into A's children returns B. Each
        /// child is cast to FrameworkElement. Returns null when nothing matches, and the callers in
        /// this class use the result directly.
        /// </summary>
        protected BoardBaseContainerControl GetContainer(IEnumerable children)
        {
            foreach (FrameworkElement control in children)
            {
                if (control is BoardBaseContainerControl)
                {
                    var childElements = new List<FrameworkElement>();
                    foreach (FrameworkElement el in (control as BoardBaseContainerControl).GetControlList())
                    {
                        childElements.Add((control as BoardBaseContainerControl).GetUserDroppedObject(el));
                    }
                    var container = GetContainer(childElements);
                    if (container != null)
                    {
                        return container;
                    }
                }
                if (control is BoardToolboxControl && _containerID == ((BoardToolboxControl)control).ID)
                {
                    return (BoardBaseContainerControl)control;
                }

            }
            return null;
        }

        /// <summary>
        /// Each added control is matched by ID and removed, then each removed control is rebuilt
        /// from its stored XAML and added back.
        /// </summary>
        public override void Undo()
        {
            if (_addedXaml != null)
            {
                // The values are copied into an ArrayList first because RemoveFromContainer
                // overwrites entries of _addedXaml, and changing a Hashtable while enumerating it
                // invalidates the enumerator.
                ArrayList list = new ArrayList(_addedXaml.Values);
                foreach (string str in list)
                {
                    // The object loaded from XAML is used only for its ID, which
                    // RemoveFromContainer matches against the live controls. DTD processing is
                    // prohibited on the reader.
                    RemoveFromContainer((FrameworkElement)XamlReader.Load(new XmlTextReader(new StringReader(str)) { DtdProcessing = DtdProcessing.Prohibit }));


                }
            }

            if (_removedXaml != null)
            {
                foreach (string str in _removedXaml.Values)
                {
                    // Uses the most recent XAML for the control, which may have been refreshed by
                    // an earlier RemoveFromContainer.
                    GetContainer().AddControl((FrameworkElement)XamlReader.Load(new XmlTextReader(new StringReader(str)) { DtdProcessing = DtdProcessing.Prohibit }));

                }
            }
        }

        /// <summary>
        /// Mirror of Undo: re-adds the added controls from XAML, then removes the removed ones by
        /// ID.
        /// </summary>
        public override void Redo()
        {
            if (_addedXaml != null)
            {
                foreach (string str in _addedXaml.Values)
                {
                    GetContainer().AddControl((FrameworkElement)XamlReader.Load(new XmlTextReader(new StringReader(str)) { DtdProcessing = DtdProcessing.Prohibit }));
                }
            }
            if (_removedXaml != null)
            {
                // Copied for the same reason as in Undo, since RemoveFromContainer writes into
                // _removedXaml.
                ArrayList list = new ArrayList(_removedXaml.Values);
                foreach (string str in list)
                {
                    RemoveFromContainer((FrameworkElement)XamlReader.Load(new XmlTextReader(new StringReader(str)) { DtdProcessing = DtdProcessing.Prohibit }));


                }
            }
        }

        /// <summary>
        /// Scans the container's control list for the live control whose ID equals the element's
        /// ID, unwrapping either side when needed. The loop bound and the container are re-read on
        /// every pass. On a match, the live control is re-saved into whichever table holds its ID
        /// before it is removed, then OnDelete and Dispose are called on it.
        /// </summary>
        protected void RemoveFromContainer(UIElement element)
        {
            for (int i = 0; i < GetContainer().GetControlList().Count; i++)
            {
                // List entries may be wrappers, so each entry is unwrapped to the
                // BoardToolboxControl it holds.
                var control2 = (BoardToolboxControl)GetContainer().GetUserDroppedObject((FrameworkElement)GetContainer().GetControlList()[i]);
                if (control2 != null)
                {
                    UIElement e = element;
                    if (!(element is BoardToolboxControl))
                    {
                        e = GetContainer().GetUserDroppedObject((FrameworkElement)element);
                    }
                    if (control2.ID == ((BoardToolboxControl)e).ID)
                    {
                        // Re-saving the XAML here means a later re-add restores any edits made
                        // after the command was recorded, not the state at construction.
                        if (_removedXaml.Contains(control2.ID))
                        {
                            _removedXaml[control2.ID] = XamlWriter.Save(GetContainer().GetUserDroppedObject((FrameworkElement)GetContainer().GetControlList()[i]));
                        }
                        if (_addedXaml.Contains(control2.ID))
                        {
                            _addedXaml[control2.ID] = XamlWriter.Save(GetContainer().GetUserDroppedObject((FrameworkElement)GetContainer().GetControlList()[i]));
                        }

                        // This runs after the XAML re-save above, because the live control is
                        // needed to write that XAML.
                        GetContainer().RemoveControl(control2);
                        control2.OnDelete();
                        control2.Dispose();
                    }
                }
            }

        }

        /// <summary>
        /// Never merges the two items. When the newer item removes controls that this item added,
        /// this item's XAML for them is refreshed to their state at that removal.
        /// </summary>
        public override bool Merge(CommandItem newitem)
        {
            var sarcit = newitem as StrokesAddedOrRemovedContainer;
            if (sarcit != null && sarcit._removed != null)
            {
                foreach (var el in sarcit._removed)
                {
                    if (el == null)
                    {
                        continue;
                    }
                    // A wrapper (tab, tile, grid cell) is read through the container, as the
                    // constructor does, and the control inside it is snapshotted.
                    var control = el as BoardToolboxControl ?? (BoardToolboxControl)sarcit.GetContainer().GetUserDroppedObject((FrameworkElement)el);
                    // Only IDs this item added are refreshed; other removed controls are left to
                    // their own commands.
                    if (_addedXaml.Contains(control.ID))
                    {
                        _addedXaml[control.ID] = XamlWriter.Save(control);
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Moves and rescales a selection by the change between two bounding rectangles; Undo and Redo
    /// pass the same pair with source and destination swapped.
    /// </summary>
    internal class SelectionMovedOrResizedCI : CommandItem
    {
        /// <summary>
        /// Controls are stored by ID and looked up with FindInDesigner on every Undo and Redo.
        /// </summary>
        private readonly ReadOnlyCollection<Guid> _selection;
        private readonly Rect _newrect;
        private readonly Rect _oldrect;

        public override bool NeedsStackClearing
        {
            get { return false; }
        }

        public SelectionMovedOrResizedCI(CommandStack commandStack, ReadOnlyCollection<Guid> selection, Rect newrect, Rect oldrect)
            : base(commandStack)
        {
            _selection = selection;
            _newrect = newrect;
            _oldrect = oldrect;
        }

        public override void Undo()
        {
            foreach (Guid g in _selection)
            {
                TransformFromRectToRect(FindInDesigner(g), _newrect, _oldrect);
            }
        }
        public override void Redo()
        {
            foreach (Guid g in _selection)
            {
                TransformFromRectToRect(FindInDesigner(g), _oldrect, _newrect);
            }
        }

        /// <summary>
        /// Shifts the InkCanvas Left/Top by the offset between the rectangles and multiplies
        /// Width/Height by the size ratio; position is only translated, not scaled about the
        /// rectangle origin. Example: src (10,10,100,50) and dest (30,20,200,50) move Left 15 to
        /// 15-(10-30)=35 and turn Width 40 into 40*200/100=80. A zero src size gives an infinite or
        /// NaN result, and a NaN Width stays NaN.
        /// </summary>
        public void TransformFromRectToRect(UIElement element, Rect src, Rect dest)
        {
            // Controls that can no longer be found are skipped.
            if (element == null)
                return;

            InkCanvas.SetLeft(element, InkCanvas.GetLeft(element) - (src.X - dest.X));
            InkCanvas.SetTop(element, InkCanvas.GetTop(element) - (src.Y - dest.Y));
            ((FrameworkElement)element).Width *= dest.Width / src.Width;
            ((FrameworkElement)element).Height *= dest.Height / src.Height;
        }

        public override bool Merge(CommandItem newitem)
        {
            return false;
        }
    }

    /// <summary>
    /// Applies one grouped series type to several charts while remembering each chart's own
    /// previous type.
    /// </summary>
    public class ChartStyleChangedCI : CommandItem
    {
        private readonly List<Guid> _referenceObjsGUID;
        private readonly BoardChartTypeGrouped m_newValue;
        private readonly Hashtable m_originalValue;

        public override bool NeedsStackClearing
        {
            get { return false; }
        }

        /// <summary>
        /// Every reference object is cast to ChartControl, and a duplicate ID makes Hashtable.Add
        /// throw.
        /// </summary>
        public ChartStyleChangedCI(CommandStack commandStack, ReadOnlyCollection<BoardBaseControl> referenceObjs, BoardChartTypeGrouped newValue)
            : base(commandStack)
        {
            m_newValue = newValue;

            m_originalValue = new Hashtable(referenceObjs.Count);
            _referenceObjsGUID = new List<Guid>(referenceObjs.Count);
            foreach (BoardBaseControl baseControl in referenceObjs)
            {
                _referenceObjsGUID.Add(baseControl.ID);
                m_originalValue.Add(baseControl.ID, ((ChartControl)baseControl).SeriesType);
            }
        }

        public override void Undo()
        {
            SetChartType(null);
        }

        public override void Redo()
        {
            SetChartType(m_newValue);
        }

        /// <summary>
        /// A null value means restore: each chart gets its own original type from m_originalValue.
        /// Otherwise all charts get the given value, so a null newValue makes Redo act like Undo.
        /// Charts that are not found are skipped, and series colours are recomputed after every
        /// change.
        /// </summary>
        private void SetChartType(BoardChartTypeGrouped value)
        {
            foreach (Guid guid in _referenceObjsGUID)
            {
                var baseControl = FindInDesigner(guid);

                var chart = baseControl as ChartControl;

                if (chart != null)
                {
                    if (value == null)
                    {
                        chart.SeriesType = (BoardChartTypeGrouped)m_originalValue[chart.ID];
                    }
                    else
                    {
                        chart.SeriesType = value;
                    }
                    ChartSeriesMapper.ChartRefreshSeriesColor((ChartLayout)chart.Layout, chart.ChartConfigurationProperties, chart.ChartElement.Series);
                }
            }
        }

        public override bool Merge(CommandItem newitem)
        {
            return false;
        }
    }

    /// <summary>
    /// Switches one control between the formatting settings before and after a change.
    /// </summary>
    internal class FormattingSettingsApplied : CommandItem
    {
        private readonly Guid _targetObject;
        private readonly ControlConfigurationProperties _originalFormattingSettings;
        private readonly ControlConfigurationProperties _newFormattingSettings;

        public override bool NeedsStackClearing
        {
            get { return false; }
        }

        /// <summary>
        /// Undo and Redo both do nothing when the target is not found or is not a
        /// BoardToolboxControl, or when no original settings were stored.
        /// </summary>
        public override void Undo()
        {
            var baseControl = FindInDesigner(_targetObject);
            if (baseControl is BoardToolboxControl && _originalFormattingSettings != null)
            {
                ((BoardToolboxControl)baseControl).ApplyFormattingSettings(_originalFormattingSettings);
            }
        }

        public override void Redo()
        {
            var baseControl = FindInDesigner(_targetObject);
            if (baseControl is BoardToolboxControl && _originalFormattingSettings != null)
            {
                ((BoardToolboxControl)baseControl).ApplyFormattingSettings(_newFormattingSettings);
            }
        }

        public override bool Merge(CommandItem newitem)
        {
            return false;
        }

        public FormattingSettingsApplied(CommandStack stack, Guid objectGuid, ControlConfigurationProperties originalProperties, ControlConfigurationProperties newProperties)
            : base(stack)
        {
            _targetObject = objectGuid;
            // Both settings objects are stored as returned by Cloner.XamlClone at construction.
            _originalFormattingSettings = Cloner.XamlClone(originalProperties);
            _newFormattingSettings = Cloner.XamlClone(newProperties);
        }

    }
}
