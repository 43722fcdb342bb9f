using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Allow serialize to content on inkCanvas
	/// </summary>
	public sealed class SerializableInkCanvas : BoardInkCanvas
	{
		/// <summary>
		/// Get command bindings
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new CommandBindingCollection CommandBindings
		{
			get { return base.CommandBindings; }
		}

		/// <summary>
		/// Determine if this property should be serialized (overriden to not serialize editing mode)
		/// </summary>
		/// <param name="dp"></param>
		/// <returns></returns>
		protected override bool ShouldSerializeProperty(DependencyProperty dp)
		{
			// EditingMode is not serialized; CheckDesignMode sets it again from the current design
			// mode.
			if (dp.Name == "EditingMode")
				return false;
			return base.ShouldSerializeProperty(dp);
		}
	}
}
