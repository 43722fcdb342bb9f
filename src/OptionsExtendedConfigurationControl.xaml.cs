/*
 * Lets the user view and edit the advanced settings of the selected controls: a confirmation
 * message, a comment and a list of passwords. Only the clickable controls in ReferenceObjs are
 * read or written, each through GetConfigurationProperties(). When several controls are selected,
 * each getter merges their values into one shared value. Passwords are stored encrypted with
 * BoardToolboxRunnableControl.ENCRYPTION_KEY, and only the decrypted ones common to the whole
 * selection are shown. A change of ReferenceObjs, or a click on add or remove, raises change
 * notifications so that bindings reread these properties.
 */
namespace BoardToolbox
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;

	using ActiproSoftware.Windows.Controls.Ribbon.Controls;
	using BoardBaseClasses;
	using BoardClientLibrary;
	using BoardSharedStructures;
	using BoardSharedStructures.BoardBaseClasses;
	using BoardUILibrary;
	using BoardUtilities;
	using BoardUtilities.Globalization;
	using BoardWindows.BoardProcedures;

	using BoardToolbox.Controls;

	/// <summary>
	/// Représente la fenêtre de configuration des options avancées d'un bouton.
	/// </summary>
	public partial class OptionsExtendedConfigurationControl : BoardWindowsConfigurationControl
	{
		/// <summary>
		/// Retourne ou définnit le message de confirmation
		/// </summary>
		public String ConfirmMessage
		{
			get
			{
				// The result is the first clickable control's message when every clickable control
				// has the same one, and empty when there are none; for example "A","A" gives "A"
				// while "A","B" gives an empty string.
				string res = "";

				// recupère seulement la valeur de la premiere composante
				bool first = true;
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					// Controls that are not clickable are skipped, so they neither supply the
					// value nor break the match.
					if (control is BoardClickableControl)
					{
						BoardClickableControl bcc = (BoardClickableControl)control;
						if (first)
						{
						    res = bcc.GetConfigurationProperties().ConfirmMessage;
							first = false;
						}
						else
						{
						    if (bcc.GetConfigurationProperties().ConfirmMessage != res)
							{
								// One differing value is enough to return empty, so the remaining
								// controls are not checked.
								return string.Empty;
							}
						}
					}
				}

				return res;
			}
			set
			{
				BoardClickableControl control;
				// The same value is written to every clickable control, so the getter returns it
				// afterwards.
				foreach (BoardBaseControl bbc in this.ReferenceObjs)
				{
					if (bbc is BoardClickableControl)
					{

						control = (BoardClickableControl)bbc;
						control.GetConfigurationProperties().ConfirmMessage = value;
					}
				}
			}
		}

		/// <summary>
		/// Retourne ou définit le commentaire
		/// </summary>
		public String Comment
		{
			get
			{
				// Uses the same merge rule as ConfirmMessage: a value shared by all clickable
				// controls, otherwise empty.
				string res = "";

				// recupère seulement la valeur de la premiere composante
				bool first = true;
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					if (control is BoardClickableControl)
					{
						BoardClickableControl bcc = (BoardClickableControl)control;
						if (first)
						{
						    res = bcc.GetConfigurationProperties().Comment;
							first = false;
						}
						else
						{
						    if (bcc.GetConfigurationProperties().Comment != res)
							{
								return string.Empty;
							}
						}
					}
				}

				return res;
			}
			set
			{
				BoardClickableControl control;
				// Overwrites the comment on every clickable control in the selection.
				foreach (BoardBaseControl bbc in this.ReferenceObjs)
				{
					if (bbc is BoardClickableControl)
					{

						control = (BoardClickableControl)bbc;
						control.GetConfigurationProperties().Comment = value;
					}
				}
			}
		}

		/// <summary>
		/// Liste dechiffrée des mots de passe de la selection
		/// </summary>
		public List<String> PasswordDecrypted
		{
			get
			{
				List<String> ResList = new List<string>();
				// Maps each encrypted password to how many times it was found across all clickable
				// controls.
				Dictionary<String, int> HelpList = new Dictionary<string, int>();

				//Récupérer la liste des passwords unique et leur frequence sur les ReferenceObjs
				foreach (BoardBaseControl bbc in this.ReferenceObjs)
				{
					if (bbc is BoardClickableControl)
					{
						BoardClickableControl bcc = (BoardClickableControl)bbc;
						foreach (string i in (List<string>)bcc.GetConfigurationProperties().Password)
						{
							if (!HelpList.ContainsKey(i))
							{
								HelpList.Add(i, 1);
							}
							else
							{
								HelpList[i] = HelpList[i] + 1;
							}
						}
					}
				}

				// Each count is compared with the number of clickable controls, so the list holds
				// only passwords that are in the intersection.
				foreach (string s in HelpList.Keys)
				{
					// With three clickable controls, a password counted 3 times is kept and one
					// counted 2 times is dropped.
					if (HelpList[s] == this.ReferenceObjs.OfType<BoardClickableControl>().Count())
					{
						// Values are decrypted only for display; the stored list stays encrypted.
						ResList.Add(Utils.Decrypt(s, BoardToolboxRunnableControl.ENCRYPTION_KEY));
					}
				}

				return ResList;
			}
		}

		/// <summary>
		/// Initialise une nouvelle instance de la fenêtre des options avancées.
		/// </summary>
		public OptionsExtendedConfigurationControl()
		{
			this.GroupName = Localize.Me("Advanced");

			// handle the PropertyChanged event to refresh the bound properties
			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OptionsExtendedConfigurationControl_PropertyChanged);

			this.InitializeComponent();
		}

		/// <summary>
		/// Notifie le changement des propriétés lorsque les objets référencés changent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OptionsExtendedConfigurationControl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The three derived properties all read ReferenceObjs, so a change of selection must
			// refresh their bindings.
			if (e.PropertyName == "ReferenceObjs")
			{
				NotifyPropertyChanged("PasswordDecrypted");
				NotifyPropertyChanged("ConfirmMessage");
				NotifyPropertyChanged("Comment");
			}
		}

		/// <summary>
		///  Click sur le bouton d'ajout d'un mot de passe
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ButtonAddPassword_Click(object sender, RoutedEventArgs e)
		{
			// A null or empty entry is ignored, and the text box keeps its contents.
			if (this._textBoxPassword.Text == null || this._textBoxPassword.Text == string.Empty)
				return;
			BoardClickableControl bcc;
			foreach (BoardBaseControl bbc in this.ReferenceObjs)
			{
				if (bbc is BoardClickableControl)
				{
					bcc = (BoardClickableControl)bbc;
                    // The check is made on encrypted values, so a control that already has this
                    // password is left unchanged.
                    if (!bcc.GetConfigurationProperties().Password.Contains(Utils.Encrypt(this._textBoxPassword.Text, BoardToolboxRunnableControl.ENCRYPTION_KEY)))
					{
						// Supprimer le mot de passe "null"
                        if (bcc.GetConfigurationProperties().Password.Contains(Utils.Encrypt(string.Empty, BoardToolboxRunnableControl.ENCRYPTION_KEY)))
						{
                            // The encrypted empty-string entry is removed before a real password
                            // is added, so it does not stay beside it.
                            bcc.GetConfigurationProperties().Password.Remove(Utils.Encrypt(string.Empty, BoardToolboxRunnableControl.ENCRYPTION_KEY));
						}
						// Ajouter le nouveau mot de passe
                        bcc.GetConfigurationProperties().Password.Add(Utils.Encrypt(this._textBoxPassword.Text, BoardToolboxRunnableControl.ENCRYPTION_KEY));
					}
				}
			}
			// The box is cleared and the merged list is re-notified, so the new common password
			// appears.
			this._textBoxPassword.Text = string.Empty;
			this.NotifyPropertyChanged("PasswordDecrypted");
		}

		/// <summary>
		/// Click sur l'un des boutons de spression des mots de passe existant
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void RemovePassword_Click(object sender, ExecuteRoutedEventArgs e)
		{
			BoardClickableControl bcc;
			foreach(BoardBaseControl bbc in this.ReferenceObjs)
			{
				if (bbc is BoardClickableControl)
				{
					bcc = (BoardClickableControl)bbc;
                    // The sender's Tag holds the plain password shown in the list, and it is
                    // encrypted again to find the stored entry; controls without it are untouched.
                    if (bcc.GetConfigurationProperties().Password.Contains(Utils.Encrypt(((FrameworkElement)sender).Tag.ToString(), BoardToolboxRunnableControl.ENCRYPTION_KEY)))
					{
                        bcc.GetConfigurationProperties().Password.Remove(Utils.Encrypt(((FrameworkElement)sender).Tag.ToString(), BoardToolboxRunnableControl.ENCRYPTION_KEY));
					}
				}
			}
			// Re-notifying makes the displayed intersection drop the removed password.
			this.NotifyPropertyChanged("PasswordDecrypted");
		}
	}
}
