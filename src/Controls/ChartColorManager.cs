/*
 * Hands out palette colors for series and pie slices. It first gives out colors that no known
 * series has used, in palette order, and then cycles through the full palette.
 */
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public class ChartColorManager
    {
        private readonly List<string> _paletteColors;
        private List<string> _availableColors; 
        private int _index;

        public ChartColorManager(List<string> paletteColors)
        {
            _paletteColors = paletteColors;
            // A working copy, so removing used or issued colors leaves _paletteColors intact for
            // cycling.
            _availableColors = paletteColors.ToList();
            _index = 0;
        }

        public void ExcludeUsedColors(IEnumerable<BoardSeries> listOfSeries)
        {
            var series = listOfSeries as IList<BoardSeries> ?? listOfSeries.ToList();
            foreach (var serie in series)
            {
                ExcludeUsedColors(serie.Attributes);
            }
        }

        public void ExcludeUsedColors(SeriesAttributes attributes)
        {
            if (attributes.Colors == null || attributes.Colors.Count == 0) return;
            foreach (var color in attributes.Colors.Values)
            {
                // List.Remove drops a single occurrence, so looping over every matching palette
                // entry removes duplicated colors completely.
                foreach (var colorToExclude in _paletteColors.Where(paletteEntry => paletteEntry.Equals(color)).ToList())
                {
                    _availableColors.Remove(colorToExclude);
                }
            }
        }

        public string GetNewDefaultColor()
        {
            if (_availableColors.Count > 0)
            {
                var firstAvailable = _availableColors.FirstOrDefault();//avoids out of range error when removing
                _availableColors.Remove(firstAvailable);
                return firstAvailable;
            }
            // Once every color is taken, this cycles through the full palette: with three colors
            // it returns entries 0, 1, 2, 0 and so on. An empty palette makes the modulo divide by
            // zero.
            return _paletteColors[_index++ % _paletteColors.Count];
        }
    }
}
