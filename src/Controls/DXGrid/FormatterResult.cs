/*
 * Holds a formatter type together with its boolean outcome. Both are set by the constructor, and
 * only the class itself can change them afterwards.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using BoardUtilities;
using DevExpress.Xpf.Grid;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;

namespace BoardToolbox.Controls.DXGrid
{
    public class FormatterResult
    {
        public FormatterType Type { get; private set; }
        public Boolean Result { get; private set; }

        public FormatterResult(FormatterType type, Boolean result)
        {
            Type = type;
            Result = result;
        }
    }
}
