using System.ComponentModel;
using BoardUtilities;

namespace BoardToolbox
{
	/// <summary>
	/// Interaction logic for ControlExtendedToolTip.xaml
	/// </summary>
	public partial class ControlExtendedToolTip : BoardWindowsConfigurationControl, IDefaultConfigWindow
	{
		/// <summary>
		/// Imposta la ToolTip del componente selezionato.
		/// </summary>
		public string ControlToolTip
		{
			// Returns the common tooltip of the selection, an empty string as soon as two objects
			// differ, and an empty string when nothing is selected.
			get
			{
				string currentValue = string.Empty;
				bool isFirst = true;
				foreach (BoardBaseClasses.BoardBaseControl reference in ReferenceObjs)
				{
					if (isFirst)
					{
						currentValue = reference.ConfigurationProperties.ToolTip;
						isFirst = false;
					}
					else
					{
						if (reference.ConfigurationProperties.ToolTip != currentValue)
							return string.Empty;
					}
				}
				return currentValue;
			}
			set
			{
				// The value is written to every selected object, so editing a mixed selection
				// gives all of them the same tooltip.
				foreach (BoardBaseClasses.BoardBaseControl reference in ReferenceObjs)
				{
					reference.ConfigurationProperties.ToolTip = value;
				}
			}

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlExtendedToolTip" /> class.
		/// </summary>
		public ControlExtendedToolTip()
		{
			this.GroupName = BoardUtilities.Globalization.Localize.Me("ToolTip");
			// The handler is attached before InitializeComponent so that a ReferenceObjs change
			// raised during setup still refreshes ControlToolTip.
			PropertyChanged += new PropertyChangedEventHandler(ToolTip_PropertyChanged);
			InitializeComponent();
		}
		/// <summary>
		/// Handles the PropertyChanged event of the ToolTip control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		private void ToolTip_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ReferenceObjs")
			{
				NotifyPropertyChanged("ControlToolTip");
			}
		}
	}
}
