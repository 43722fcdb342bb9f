/*
 * Adds a ToBrush extension that returns the given brush unchanged.
 */
using System.Windows.Media;

namespace BoardClientLibrary
{
	public static class BrushExtension
	{
		public static Brush ToBrush(this Brush brush)
		{
			return brush;
		}
	}
}
