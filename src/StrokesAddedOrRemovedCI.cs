/*
 * Undo stack command for controls added to or removed from the page designer. The constructor
 * saves each control's XAML under its ID. Undo removes the added controls by ID and rebuilds the
 * removed ones from the saved XAML; Redo does the reverse, rebuilding the added ones and removing
 * the removed ones. Every element must be a BoardToolboxControl, since IDs are read through that
 * type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;
using System.Collections;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Xml;
using System.IO;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    class StrokesAddedOrRemovedCI : CommandItem
    {
        /// <summary>
        /// Keyed by control ID with XAML strings from XamlWriter as values; a repeated ID within
        /// one collection makes Hashtable.Add throw.
        /// </summary>
        Hashtable _addedXaml;
        Hashtable _removedXaml;
        Collection<UIElement> _added;
        Collection<UIElement> _removed;
        /// <summary>
        /// Set whenever a removed collection is given, even an empty one; a command with only added
        /// controls leaves it false.
        /// </summary>
        private bool _NeedsStackClearing;
        public override bool NeedsStackClearing
        {
            get
            {
                return _NeedsStackClearing;
            }
        }

        public StrokesAddedOrRemovedCI(CommandStack commandStack, Collection<UIElement> added, Collection<UIElement> removed)
            : base(commandStack)
        {
            _addedXaml = new Hashtable();
            _removedXaml = new Hashtable();

            _added = added;
            if (_added != null)
            {
                foreach (UIElement elem in _added)
                {
                    // The element is cast with as, so a non-toolbox element gives null and reading
                    // its ID throws.
                    if (elem != null)
                        _addedXaml.Add((elem as BoardToolboxControl).ID, XamlWriter.Save(elem));
                }
            }

            _removed = removed;
            if (_removed != null)
            {
                _NeedsStackClearing = true;
                foreach (UIElement elem in _removed)
                {
                    if (elem != null)
                        _removedXaml.Add((elem as BoardToolboxControl).ID, XamlWriter.Save(elem));
                }
            }
        }

        public override void Undo()
        {
            if (_added != null)
            {
                foreach (UIElement elem in _added)
                {
                    RemoveFromDesigner(elem);
                }
            }
            if (_removed != null)
            {
                // Removed controls come back as new objects parsed from XAML, appended to the end
                // of Children, in Hashtable order rather than removal order.
                foreach (string xaml in _removedXaml.Values)
                {
                    (_commandStack.PageDesigner.Children).Add((UIElement)(XamlReader.Load(new XmlTextReader(new StringReader(xaml)))));
                }
            }
        }

        public override void Redo()
        {
            if (_added != null)
            {
                // These are fresh copies, not the stored elements, so the later Undo relies on the
                // ID match in RemoveFromDesigner to find them.
                foreach (string xaml in _addedXaml.Values)
                {
                    (_commandStack.PageDesigner.Children).Add((UIElement)(XamlReader.Load(new XmlTextReader(new StringReader(xaml)))));
                }
            }
            if (_removed != null)
            {
                foreach (UIElement elem in _removed)
                {
                    RemoveFromDesigner(elem);
                }
            }
        }

        protected void RemoveFromDesigner(UIElement element)
        {
            // Removes each child whose ID matches, then calls OnDelete and Dispose on it; every
            // child must be a BoardToolboxControl for the cast.
            for (int pos = 0; pos < _commandStack.PageDesigner.Children.Count; pos++)
            {
                BoardToolboxControl elem = (BoardToolboxControl)_commandStack.PageDesigner.Children[pos];
                if (elem.ID == (element as BoardToolboxControl).ID)
                {
                    _commandStack.PageDesigner.Children.Remove(elem);
                    elem.OnDelete();
                    elem.Dispose();
                }
            }
        }

        /// <summary>
        /// Always returns false. Its only effect is to re-save the XAML of this item's added
        /// controls that the new item removes, so a later Redo rebuilds them in their state at
        /// removal.
        /// </summary>
        public override bool Merge(CommandItem newitem)
        {
            StrokesAddedOrRemovedCI item = newitem as StrokesAddedOrRemovedCI;
            if (item != null)
            {
                if (item._removed != null)
                {
                    foreach (BoardToolboxControl elem in item._removed)
                    {
                        if (_addedXaml.Contains(elem.ID))
                        {
                            _addedXaml[elem.ID] = XamlWriter.Save(elem);
                        }
                    }
                }
            }
            return false;
        }
    }
}
