namespace BoardToolbox
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	using BoardBaseClasses;
	using BoardClientLibrary;
	using BoardSharedStructures.BoardBaseClasses;
	using BoardUILibrary;

	using BoardToolbox.Controls;

	using BoardUtilities;
	using BoardUtilities.Globalization;

	/// <summary>
	/// Représente la fenêtre de configuration esthétique d'un bouton.
	/// </summary>
	public partial class ButtonExtendedAppearenceConfiguration : BoardWindowsConfigurationControl
	{
		/// <summary>
		/// Retourne ou définnit le libellé
		/// </summary>
		public String Caption
		{
			get
			{
				// Returns whatever the helper reports as common to the referenced objects under
				// the "Caption" name.
				return (string)BoardUtilities.ConfigurationControlUtilities.GetCommonValue("Caption", this);
			}
			set
			{
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					if (control is BoardClickableControl)
					{
						// The write happens only if at least one referenced object is a
						// BoardClickableControl; other objects never trigger it.
						BoardUtilities.ConfigurationControlUtilities.SetCommonValue("Caption", value, this);
					}
				}
			}
		}

		/// <summary>
		/// Retourne ou définit le texte infobulle
		/// </summary>
		public String ToolTipText
		{
			get
			{
				string res = "";

				// recupère seulement la valeur de la premiere composante
				bool first = true;
				// Every referenced object counts here, not only clickable ones. Differing tooltips
				// give an empty string, so the field shows blank rather than one control's text.
				// No objects also gives empty.
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					if (first)
					{
						res = control.ConfigurationProperties.ToolTip;
						first = false;
					}
					else
					{
						if (control.ConfigurationProperties.ToolTip != res)
						{
							return string.Empty;
						}
					}
				}

				return res;
			}
			set
			{
				// The same tooltip is written to every referenced object, overwriting values that
				// differed.
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					control.ConfigurationProperties.ToolTip = value;
				}
			}
		}

		/// <summary>
		/// Initialise une nouvelle instance de la fenêtre de configuration esthétique.
		/// </summary>
		public ButtonExtendedAppearenceConfiguration()
		{
			this.GroupName = Localize.Me("Settings");

			// handle the PropertyChanged event to refresh the bound properties
			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ButtonExtendedAppearenceConfiguration_PropertyChanged);

			this.InitializeComponent();
		}

		/// <summary>
		/// Notifie le changement des propriétés lorsque les objets référencés changent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ButtonExtendedAppearenceConfiguration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Caption and ToolTipText are computed from ReferenceObjs, so bindings must re-read
			// them whenever the selection changes.
			if (e.PropertyName == "ReferenceObjs")
			{
				NotifyPropertyChanged("Caption");
				NotifyPropertyChanged("ToolTipText");
			}
		}
	}
}
