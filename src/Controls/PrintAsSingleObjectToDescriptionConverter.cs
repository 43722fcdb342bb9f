using System;
using System.Globalization;
using System.Windows.Data;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Produces the context menu label; it names the action the click performs, so true shows the
	/// multiple-objects text.
	/// </summary>
	public class PrintAsSingleObjectToDescriptionConverter : IValueConverter
	{
		/// <summary>
		/// Convert is used to return the description (WYISWYG printing) for the contianer
		/// as it is supposed to appear in the context menu
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public Object Convert(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			if ((bool)value == true)
				return Localize.Me("Print as multiple objects");
			return Localize.Me("Print as single object");
		}

		public Object ConvertBack(Object value, Type targetType,
			Object parameter, CultureInfo culture)
		{
			// The binding that uses this is one way only, so ConvertBack is never expected.
			throw new NotSupportedException();
		}
	}

}
