namespace BoardToolbox
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using BoardBaseClasses;
	using BoardClientLibrary;
	using BoardServerInterface;
	using BoardUILibrary;
	using BoardUtilities;
	using ActiproSoftware.Windows;
	using ActiproSoftware.Windows.Controls.Ribbon.Controls;
	using Microsoft.Win32;
	using BoardSharedStructures;

	using BoardToolbox.Controls;

	using BoardUtilities.Globalization;

	/// <summary>
	/// Représente la fenêtre de configuration des actions associées au bouton.
	/// </summary>
	public partial class ExtendedActionConfiguration : BoardWindowsConfigurationControl
	{
		/// <summary>
		/// Retourne la liste des écrans.
		/// </summary>
		public string[] AvailableScreens
		{
			get
			{
				// The array is sized from the screen count so CopyTo fills it exactly. It is then
				// sorted by display name for the list.
				string[] listeEcrans = new string[BoardContext.Current.CurrentCapsule.ScreenList.Count];
				BoardContext.Current.CurrentCapsule.ScreenList.Values.CopyTo(listeEcrans, 0);
				Array.Sort(listeEcrans);
				return listeEcrans;
			}
		}

		string _layoutParameterCubeLabel = string.Empty;

		/// <summary>
		/// Retourne le label du cube de paramètre du layout des contrôles.
		/// </summary>
		public string LayoutParameterCubeLabel
		{
			get { return _layoutParameterCubeLabel; }
			// The private setter raises the notification so the bound label refreshes when the
			// getters below update it.
			private set
			{
				_layoutParameterCubeLabel = value;
				NotifyPropertyChanged("LayoutParameterCubeLabel");
			}
		}

		/// <summary>
		/// Retourne ou définit l'action Ecran.
		/// </summary>
		public bool IsActionScreen
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    // Only clickable controls count. The first one sets the value, and any
			    // disagreement returns false. With no clickable control the result is false.
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsActionScreen;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsActionScreen != res)
						{
							return false;
						}
					}

                    // Reading this property also refreshes LayoutParameterCubeLabel. The last
                    // visited control that has a parameter cube wins, and an early return stops
                    // the update.
                    GetLayoutParameterCubeLabel(control);
				}

				return res;
			}
			set
			{
				// Assigning false does nothing. The action changes only when another action is set
				// to true, so at most one action stays selected across all controls.
				if (value) SetActionsValues(value, !value, !value, !value, !value, !value);
			}
		}

		/// <summary>
		/// Retourne ou définit l'action Rafraichir.
		/// </summary>
		public bool IsActionRefresh
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsActionRefresh;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsActionRefresh != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
				// As for the other actions, only true is acted on, and it clears every other
				// action.
				if (value) SetActionsValues(!value, !value, !value, !value, value, !value);
			}
		}

		/// <summary>
		/// Retourne ou définit l'action SaveATO.
		/// </summary>
		public bool IsActionSaveATO
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsActionSaveATO;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsActionSaveATO != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
				if (value) SetActionsValues(!value, !value, value, !value, !value, !value);
			}
		}

		/// <summary>
		/// Retourne ou définit l'action UndoATO.
		/// </summary>
		public bool IsActionUndoATO
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsActionUndoATO;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsActionUndoATO != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
				if (value) SetActionsValues(!value, !value, !value, value, !value, !value);
			}
		}

		/// <summary>
		/// Retourne ou définit l'action Navigate to Url.
		/// </summary>
		public bool IsNavigateToUrl
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
				bool first = true;
				foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsNavigateToUrl;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsNavigateToUrl != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
				if (value) SetActionsValues(!value, !value, !value, !value, !value, value);
			}
		}

		public string NavigateUrl
		{
			get
			{
				// The value is shared by all clickable controls, or empty when they differ or none
				// exist.
				string result = string.Empty;

				// recupère seulement la valeur de la premiere composante
				bool first = true;
				foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						result = control.GetConfigurationProperties().NavigateUrl;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().NavigateUrl != result)
						{
							return string.Empty;
						}
					}
				}

				return result;
			}

			set
			{
				// Only the URL is stored here; IsNavigateToUrl is set through its own property.
				foreach (BoardClickableControl bcc in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					bcc.GetConfigurationProperties().NavigateUrl = value;
				}
			}
		}
		/// <summary>
		/// Définit les valeurs des actions
		/// </summary>
		/// <param name="ScreenValue"></param>
		/// <param name="ProcedureValue"></param>
		/// <param name="atoSave"></param>
		/// <param name="atoUndo"></param>
		/// <param name="refresh"></param>
		/// <param name="navigateToUrl"></param>
		void SetActionsValues(bool ScreenValue, bool ProcedureValue, bool atoSave, bool atoUndo, bool refresh, bool navigateToUrl)
		{
			// Each flag is written to every clickable control, so callers pass at most one true
			// value. Passing all false means no action.
			foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
			{
				control.GetConfigurationProperties().IsActionScreen = ScreenValue;
				control.GetConfigurationProperties().IsActionProcedure = ProcedureValue;
				control.GetConfigurationProperties().IsActionSaveATO = atoSave;
				control.GetConfigurationProperties().IsActionUndoATO = atoUndo;
				control.GetConfigurationProperties().IsActionRefresh = refresh;
				control.GetConfigurationProperties().IsNavigateToUrl = navigateToUrl;
			}

			//Si la méthode IsActionProcedure = false alors on designe aucune procedure.
			if (!ProcedureValue)
				ProcedureSelector.DeselectProcedure();
			//Si la méthode IsActionScreen = false alors on designe aucun écran
			if (!ScreenValue)
				this.SelectedScreen = null;
			// SelectedScreen = null above clears the screen Guid of every control unless some
			// screen name is itself null. The notifications cover every derived property,
			// including IsActionNone, because changing one flag changes the others.
			NotifyPropertyChanged("SelectedScreen");
			NotifyPropertyChanged("AvailableScreens");
			NotifyPropertyChanged("IsActionScreen");
			NotifyPropertyChanged("IsActionProcedure");
			NotifyPropertyChanged("IsNavigateSelf");
			NotifyPropertyChanged("PropagatePagers");
			NotifyPropertyChanged("IsActionRefresh");
			NotifyPropertyChanged("PropagateSelect");
			NotifyPropertyChanged("IsActionScreen");
			NotifyPropertyChanged("IsActionNone");
			NotifyPropertyChanged("IsActionProcedure");
			NotifyPropertyChanged("IsActionSaveATO");
			NotifyPropertyChanged("IsActionUndoATO");
			NotifyPropertyChanged("IsNavigateToUrl");
		}

		/// <summary>
		/// Retourne ou définit la navigation sur le même écran uniquement.
		/// </summary>
		public bool IsNavigateSelf
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsNavigateSelf;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsNavigateSelf != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					control.GetConfigurationProperties().IsNavigateSelf = value;
				}
			}
		}

		/// <summary> 
		/// Retourne ou définit la propagation de la pagination aux autres onglets.
		/// </summary> 
		public bool PropagatePagers
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().PropagatePagers;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().PropagatePagers != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					control.GetConfigurationProperties().PropagatePagers = value;
				}
			}
		}

		/// <summary> 
		/// Retourne ou définit la propagation de la sélection aux autres onglets.
		/// </summary> 
		public bool PropagateSelect
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().PropagateSelect;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().PropagateSelect != res)
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					control.GetConfigurationProperties().PropagateSelect = value;
				}
			}
		}

		/// <summary>
		/// Retourne ou définit l'absence d'action.
		/// </summary>
		public bool IsActionNone
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    // This is true only when all six action flags are clear. Controls that disagree
			    // give false, as does a selection without clickable controls.
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						// retourn true si aucun evt
						res = (   ! control.GetConfigurationProperties().IsActionProcedure
							   && ! control.GetConfigurationProperties().IsActionScreen
							   && ! control.GetConfigurationProperties().IsActionRefresh
							   && ! control.GetConfigurationProperties().IsActionSaveATO
							   && ! control.GetConfigurationProperties().IsActionUndoATO
							   && ! control.GetConfigurationProperties().IsNavigateToUrl );
						first = false;
					}
					else
					{
						if (
                               (
                                   !control.GetConfigurationProperties().IsActionProcedure
                                   && !control.GetConfigurationProperties().IsActionScreen
                                   && !control.GetConfigurationProperties().IsActionRefresh
                                   && !control.GetConfigurationProperties().IsActionSaveATO
                                   && !control.GetConfigurationProperties().IsActionUndoATO
                                    && !control.GetConfigurationProperties().IsNavigateToUrl
                               ) != res
                            )
						{
							return false;
						}
					}
				}

				return res;
			}
			set
			{
				// Setting true clears all six flags; setting false is ignored.
				if (value)
					SetActionsValues(false, false, false, false, false, false);
			}
		}

		/// <summary>
		/// Retourne ou définit l'action procédure.
		/// </summary>
		public bool IsActionProcedure
		{
			get
			{
				bool res = false;

				// recupère seulement la valeur de la premiere composante
			    bool first = true;
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
				{
					if (first)
					{
						res = control.GetConfigurationProperties().IsActionProcedure;
						first = false;
					}
					else
					{
						if (control.GetConfigurationProperties().IsActionProcedure != res)
						{
							return false;
						}
					}

                    // Reading this property has the same side effect as IsActionScreen: it
                    // refreshes LayoutParameterCubeLabel.
                    GetLayoutParameterCubeLabel(control);
				}

				return res;
			}
			set
			{
				if (value) SetActionsValues(!value, value, !value, !value, !value, !value);
			}

		}

		/// <summary>
		/// Retourne ou définit l'écran sur lequel on route l'evenement INIT.
		/// </summary>
		public String SelectedScreen
		{
			get
			{
				string res = null;

				// recupère seulement la valeur de la premiere composante
				bool first = true;

                // A control whose Screen matches no key in ScreenList contributes nothing.
                // Controls pointing to different screens give null, so no screen shows as
                // selected.
                foreach (BoardBaseControl bbc in this.ReferenceObjs)
				{
                    if (bbc is BoardClickableControl)
                    {
                        BoardClickableControl control = (BoardClickableControl)bbc;

                        foreach (System.Collections.DictionaryEntry screenS in BoardContext.Current.CurrentCapsule.ScreenList)
                        {
                            //controle est affecté ??
                            if ((Guid)screenS.Key == control.GetConfigurationProperties().Screen)
                            {
                                if (first)
                                {
                                    res = (string)screenS.Value;
                                    first = false;
                                }
                                else
                                {
                                    if ((string)screenS.Value != res)
                                    {
                                        return null;
                                    }
                                }
                                //screen suivant !
                                continue;
                            }

                            //controle non affecté
                            if (control.GetConfigurationProperties().Screen == Guid.Empty)
                            {
                                // This is reached as soon as an unassigned control meets any
                                // non-matching entry. One control without a screen therefore
                                // blanks the whole selection when ScreenList is not empty.
                                return null;
                            }
                        }
                    }
                }

				return res;
			}
			set
			{
				// recupère la clef de l'écran selectionné
				Guid selected = Guid.Empty;
				// Names map to keys by first match. If no name equals value, including when value
				// is null, selected stays Guid.Empty and every control loses its screen.
				foreach (System.Collections.DictionaryEntry screenS in BoardContext.Current.CurrentCapsule.ScreenList)
				{
					if ((string)screenS.Value == value)
					{
						selected = (Guid)screenS.Key;
						break;
					}
				}

                foreach (BoardBaseControl bbc in this.ReferenceObjs)
				{
                    if (bbc is BoardClickableControl)
                    {
                        BoardClickableControl control = (BoardClickableControl)bbc;
                        control.GetConfigurationProperties().Screen = selected;
                    }
                }
				// The value read back can differ from the one assigned; for example, an unknown
				// name is stored as Guid.Empty and reads back as null.
				NotifyPropertyChanged("SelectedScreen");
			}
		}

        /// <summary>
        /// Initialise une nouvelle instance de la fenêtre de configuration des actions.
        /// </summary>
		public ExtendedActionConfiguration()
		{
			this.GroupName = Localize.Me("Settings");

			// handle the PropertyChanged event to refresh the bound properties
			this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ButtonExtendedAppearenceConfiguration_PropertyChanged);

			this.InitializeComponent();
			// The handler removes itself on the first Loaded. This way the NewProcedureSelected
			// subscription it adds is made only once, even if the control is loaded again.
			this.Loaded += new RoutedEventHandler(ButtonExtendedActionConfiguration_Loaded);
		}

        /// <summary>
        /// Récupère le label du cube de paramètre du layout du contrôle.
        /// </summary>
        /// <param name="control"></param>
        void GetLayoutParameterCubeLabel(BoardClickableControl control)
        {
            // Only a ValueControlLayout with a parameter cube updates the label. Otherwise the
            // previous label is kept rather than cleared.
            Layout layout = control.Layout;
            if (layout is ValueControlLayout)
            {
                ValueControlLayout vclayout = layout as ValueControlLayout;
                if (vclayout.LayoutParameterCube != null)
                {
                    LayoutParameterCubeLabel = vclayout.LayoutParameterCube.Label;
                }
            }
        }
		/// <summary>
		/// Se produit à l'initialisation du contrôle.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}

		/// <summary>
		/// Affiche la bonne procédure sélectionné dans la configuration des actions
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ButtonExtendedActionConfiguration_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Désabonne cette procédure à l'événement Loaded
			this.Loaded -= new RoutedEventHandler(ButtonExtendedActionConfiguration_Loaded);

			//Sélectionne la procédure du premier contrôle
			if (this.IsActionProcedure)
			{
			    // Only the first clickable control is examined. If it has no procedure, nothing is
			    // selected; otherwise its database and procedure are shown.
			    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
			    {
			        if (control.GetConfigurationProperties().CoreProcedure == null)
						break;

					ProcedureSelector.DatabaseName = control.GetConfigurationProperties().CoreProcedure.DefaultDatabase;
					ProcedureSelector.SelectProcedure(control.GetConfigurationProperties().CoreProcedure);
					break;
				}
			}
			else
			{
				ProcedureSelector.DeselectProcedure();
			}

			//Abonnement à la sélection d'une nouvelle procédure
			ProcedureSelector.NewProcedureSelected += new BoardWindows.BoardProcedures.ProcedureSelector.NewProcedureSelectedHandler(delegate(Procedures.CoreProcedure cp)
			{
				// A null procedure is ignored, so deselecting in the selector leaves the stored
				// procedure on the controls. A real selection is written to every clickable
				// control.
				if (cp != null)
				{
				    foreach (BoardClickableControl control in this.ReferenceObjs.OfType<BoardClickableControl>())
					{
						control.GetConfigurationProperties().CoreProcedure = cp;
					}
				}
			});
		}

		/// <summary>
		/// Notifie le changement des propriétés lorsque les objets référencés changent
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void ButtonExtendedAppearenceConfiguration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ReferenceObjs")
			{
				// Every bound property is derived from ReferenceObjs, so each one, including
				// NavigateUrl, must be re-read when the selection changes.
				NotifyPropertyChanged("SelectedScreen");
				NotifyPropertyChanged("AvailableScreens");
				NotifyPropertyChanged("IsActionNone");
				NotifyPropertyChanged("IsActionScreen");
				NotifyPropertyChanged("IsActionRefresh");
				NotifyPropertyChanged("IsActionProcedure");
				NotifyPropertyChanged("IsNavigateSelf");
				NotifyPropertyChanged("PropagatePagers");
				NotifyPropertyChanged("PropagateSelect");
				NotifyPropertyChanged("IsActionSaveATO");
				NotifyPropertyChanged("IsActionUndoATO");
				NotifyPropertyChanged("IsNavigateToUrl");
				NotifyPropertyChanged("NavigateUrl");
			}
		}
	}
}
