/*
 * Runs the action configured on a toolbox control when it is clicked. Run first blocks procedure
 * and screen actions in design mode unless Ctrl is held, then checks the password list. It then
 * either runs the action directly or goes through ShowAutenticationWindow's password prompt. Both
 * paths end in RunButton, which runs at most one action, chosen in a fixed priority order.
 * Passwords are compared only in encrypted form, and accepted ones can be added to or removed from
 * SecurityContext.Current.SavedPasswords, which IsPasswordSaved reads so that a saved password
 * skips the prompt on later clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BoardClientLibrary;
using BoardToolbox;
using System.Windows;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities;
using System.Windows.Input;
using Procedures;
using BoardBaseClasses;
using System.Diagnostics;

namespace BoardToolbox.Controls
{
    public class BoardToolboxRunnableControl : BoardToolboxControl
    {
        /// <summary>
        /// Key shared by every Encrypt and Decrypt call here. The password list and the saved
        /// passwords both hold values encrypted with it, so changing it stops existing entries from
        /// matching.
        /// </summary>
        internal const string ENCRYPTION_KEY = "board";
        /// <summary>
        /// Marker searched for in lowercase in a URL to decide that the URL names this executable
        /// plus arguments rather than a link.
        /// </summary>
        private const string SAP_EXE = "sapshcut.exe";

        /// <summary>
        /// RunButton tests the flags in the order procedure, screen, save, undo, refresh, URL, so
        /// when several are true only the first one runs.
        /// </summary>
        protected void Run(bool isActionProcedure, bool isActionScreen, string comment, string confirmMessage, BoardList<string> password
                            , Guid screen, bool propagatePagers, bool propagateSelect, bool isNavigateSelf, bool isActionSaveATO, bool isActionUndoATO,
                            bool isActionRefresh, CoreProcedure coreProcedure, bool isNavigateToUrl, string navigateUrl)
        {
            if (BoardContext.Current.IsDesignMode)
            {
                if (isActionProcedure || isActionScreen)
                {
                    // Holding Ctrl in design mode lets procedure and screen actions run anyway,
                    // and the other actions are not blocked in design mode at all.
                    if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                    {
                        WorkspaceCommands.ShowNotification.Execute(
                            new Notification("Please switch to play mode to perform this action.",
                                             BoardMessageBoxImageEnum.Warning),
                            BoardContext.Current.MainWindow.FindName("Workspace") as IInputElement);
                        return;
                    }
                }
            }

            // A previously saved password, or a null or empty password list, skips the prompt, and
            // the comment and message then serve as an OK/Cancel confirmation instead.
            if (IsPasswordSaved(password) || HasPassword(password) == false)
            {
                var comfirm = true;
                // The confirmation appears only when at least one of the two texts is non-empty;
                // otherwise comfirm stays true and the action runs without asking.
                if (string.IsNullOrEmpty(comment) == false || string.IsNullOrEmpty(confirmMessage) == false)
                {
                    comfirm = BoardMessageBox.Show(comment, confirmMessage, MessageBoxButton.OKCancel, false) == MessageBoxResult.OK;
                }

                if (comfirm)
                {

                    RunButton(  isActionScreen, isActionProcedure, isActionSaveATO, isActionUndoATO, isActionRefresh,
                                coreProcedure, screen, propagatePagers, propagateSelect, isNavigateSelf, isNavigateToUrl, navigateUrl);
                }

            }
            else
            {
                // Here the prompt itself shows the comment and message, so no separate
                // confirmation box follows.
                ShowAutenticationWindow(password, comment, confirmMessage, isActionScreen, isActionProcedure, isActionSaveATO, isActionUndoATO, isActionRefresh,
                                        coreProcedure, screen, propagatePagers, propagateSelect, isNavigateSelf, isNavigateToUrl, navigateUrl);
            }


        }

        /// <summary>
        /// Returns true when navigation or refresh may go ahead. With no capsule, no owner screen
        /// or no page designer there is nothing to check; otherwise CheckPendingDataEntry decides.
        /// Short-circuiting ensures OwnerScreenObj is read only after the screen is known to exist.
        /// </summary>
        private bool CheckDataEntryOnClick()
        {
            return BoardContext.Current.CurrentCapsule == null
                   || BoardContext.Current.DoesTheScreenExist(OwnerScreen) == false
                   || OwnerScreenObj.PageDesigner == null
                   || BoardClientUtils.CheckPendingDataEntry(OwnerScreenObj);
        }


        private void RunButton(bool isActionScreen, bool isActionProcedure, bool isActionSaveATO, bool isActionUndoATO, bool isActionRefresh, CoreProcedure coreProcedure, Guid screen, bool propagatePagers, bool propagateSelect, bool isNavigateSelf, bool isNavigateToUrl, string navigateUrl)
        {
            if (isActionProcedure)
            {
                RunProcedure(coreProcedure);
            }
            else if (isActionScreen)
            {
                if (CheckDataEntryOnClick())
                {
                    GoToScreen(screen, propagatePagers, propagateSelect, isNavigateSelf);
                }

            }
            else if (isActionSaveATO)
            {
                var x = GetMyATOContainer();
                // Guid.Empty is passed when there is no container or the container is inactive.
                var atoid = (x != null && x.IsActive) ? x.ID : Guid.Empty;


                // Saving is skipped when the owner screen no longer exists, because OwnerScreenObj
                // is used only after this check.
                if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                    OwnerScreenObj.SaveATO(atoid, false);
            }
            else if (isActionUndoATO)
            {
                var x = GetMyATOContainer();
                var atoid = (x != null && x.IsActive) ? x.ID : Guid.Empty;

                if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                    OwnerScreenObj.UndoATO(atoid);
            }
            else if (isActionRefresh)
            {
                if (CheckDataEntryOnClick())
                {
                    var scrarg = new ScreenEventArgs(OwnerScreen);
                    WorkspaceCommands.RefreshScreen.Execute(scrarg, this);
                }
            }
            else if (isNavigateToUrl && string.IsNullOrWhiteSpace(navigateUrl) == false)
            {
                try
                {
                    // The match ignores case, but the URL is lowercased before it is split, so the
                    // arguments are lowercased too. For example "C:\App\SAPSHCUT.EXE /x" yields
                    // the file "c:\app\sapshcut.exe" and the arguments " /x", leading space
                    // included.
                    if (navigateUrl.ToLower().Contains(SAP_EXE))
                    {
                        navigateUrl = navigateUrl.ToLower();
                        string fileName = navigateUrl.Substring(0, navigateUrl.IndexOf(SAP_EXE) + SAP_EXE.Length);
                        string arguments = navigateUrl.Substring(navigateUrl.IndexOf(SAP_EXE) + SAP_EXE.Length);
                        System.Diagnostics.Process.Start(new ProcessStartInfo(fileName, arguments));
                    }
                    else if (navigateUrl.StartsWith("mailto:"))
                    {
                        // StartsWith is case-sensitive, so only a lowercase "mailto:" prefix takes
                        // this branch, and the whole string is passed to Process.Start.
                        System.Diagnostics.Process.Start(navigateUrl);
                    }
                    else
                    {
                        System.Diagnostics.Process.Start("IEXPLORE.EXE", navigateUrl);
                    }
                }
                catch
                {
                    // Any exception from starting the process is swallowed and reported in a
                    // warning box instead of propagating to the caller.
                    if (string.IsNullOrWhiteSpace(navigateUrl))
                    {
                        BoardMessageBox.Show("Invalid parameter: review the value returned.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        BoardMessageBox.Show("An error occured opening: " + navigateUrl + ". Please check if Internet Explorer is installed.",
                                         "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                }
            }
        }

        private void GoToScreen(Guid screen, bool propagatePagers, bool propagateSelect, bool isNavigateSelf)
        {
            Screen currObj = null;
            // currObj stays null when there is no capsule or the owner screen is gone, and pager
            // and selection propagation is then switched off below.
            if (BoardContext.Current.CurrentCapsule != null && BoardContext.Current.DoesTheScreenExist(OwnerScreen) == true)
            {
                currObj = OwnerScreenObj;
            }

            var param = new GotoScreenParameter
                                {
                                    Screen = screen,
                                    PropagatePagers = propagatePagers,
                                    PropagateSelect = propagateSelect
                                };

            ClientFilters clone = null;

            // Propagation needs the current screen's filters. If either the screen or the cloned
            // filters are unavailable, both flags are cleared together, even when only one of them
            // was requested.
            if (propagatePagers || propagateSelect)
            {
                if (currObj == null)
                {
                    param.PropagatePagers = false;
                    param.PropagateSelect = false;
                }
                else
                {
                    clone = Cloner.Clone<ClientFilters>(currObj.Filters);
                    if (clone == null)
                    {
                        param.PropagatePagers = false;
                        param.PropagateSelect = false;
                    }
                }
            }

            // Pages and selections are filled in only from a successful clone; otherwise they stay
            // unset alongside the cleared flags.
            if (clone != null)
            {
                param.Pagers = clone.Pages;
                param.Selections = clone.Selections;
            }

            // Both commands get the same parameter and the main window as their target, and only
            // the command differs.
            if (isNavigateSelf)
            {
                WorkspaceCommands.GoToScreenSelf.Execute(param, Application.Current.MainWindow);
            }
            else
            {
                WorkspaceCommands.GoToScreen.Execute(param, Application.Current.MainWindow);
            }
        }

        private void RunProcedure(CoreProcedure coreProcedure)
        {

            // Marks the owner screen as changed before running the procedure with the current
            // screen filters and this control's container.
            OwnerScreenObj.IsChanged = true;
            ClientProcedureRunner.RunProcedure(coreProcedure, CurrentScreenFilters, GetMyATOContainer(), false);
        }

        private void ShowAutenticationWindow(BoardList<string> password, string comment, string confirmMessage, bool isActionScreen, bool isActionProcedure, bool isActionSaveATO, bool isActionUndoATO, bool isActionRefresh, CoreProcedure coreProcedure, Guid screen, bool propagatePagers, bool propagateSelect, bool isNavigateSelf, bool isNavigateToUrl, string navigateUrl)
        {
            // Finds the first saved password that also appears in this control's list; it is
            // decrypted below to pre-fill the prompt.
            var passwordSaved = (from p in SecurityContext.Current.SavedPasswords
                                 where password.Contains(p)
                                 select p).FirstOrDefault();

            // Three prompt forms: with no password list the third argument is false; with a list
            // it is true; and when a saved match exists, its decrypted value is passed as well.
            var passwordAnwser = HasPassword(password) == false
                                        ? Utilities.AskPassword(confirmMessage, comment, false)
                                        : passwordSaved == null
                                            ? Utilities.AskPassword(confirmMessage, comment, true)
                                            : Utilities.AskPassword(confirmMessage, comment, true,
                                                                    Utils.Decrypt(passwordSaved, ENCRYPTION_KEY));
           

            // A null answer ends here without running anything or showing an error.
            if (passwordAnwser != null)
            {
                // The removal happens before the password is checked, so clearing the save option
                // removes a saved entry even when the typed password turns out to be wrong.
                if (passwordAnwser.Save == false)
                {
                    if (string.IsNullOrEmpty(passwordAnwser.Password) == false)
                    {
                        if (SecurityContext.Current.SavedPasswords.Contains(Utils.Encrypt(passwordAnwser.Password, ENCRYPTION_KEY)))
                            SecurityContext.Current.SavedPasswords.Remove(Utils.Encrypt(passwordAnwser.Password, ENCRYPTION_KEY));
                    }
                }

                // The typed password is encrypted and looked up in the encrypted list, so matching
                // any one entry accepts it.
                if (password.Contains(Utils.Encrypt(passwordAnwser.Password, ENCRYPTION_KEY)))
                {
                    // Only a correct password is saved, and the Contains check keeps the saved
                    // list free of duplicates.
                    if (passwordAnwser.Save)
                    {
                        if (SecurityContext.Current.SavedPasswords.Contains(Utils.Encrypt(passwordAnwser.Password, ENCRYPTION_KEY)) == false)
                            SecurityContext.Current.SavedPasswords.Add(Utils.Encrypt(passwordAnwser.Password, ENCRYPTION_KEY));
                    }

                    RunButton(isActionScreen , isActionProcedure, isActionSaveATO, isActionUndoATO, isActionRefresh, coreProcedure,screen, 
                                propagatePagers, propagateSelect, isNavigateSelf,  isNavigateToUrl,  navigateUrl);
                }
                else
                {
                    BoardMessageBox.Show("Wrong Password");
                }
            }
        }

        /// <summary>
        /// True when any entry of the list is already among the saved encrypted passwords; a null
        /// list gives false.
        /// </summary>
        private static bool IsPasswordSaved(BoardList<string> password)
        {
            return password != null && password.Any(p => SecurityContext.Current.SavedPasswords.Contains(p));
        }
        /// <summary>
        /// A null or empty list, or a list containing the encrypted form of an empty string, counts
        /// as having no password, so Run skips the prompt.
        /// </summary>
        private static bool HasPassword(BoardList<string> password)
        {
            if (password == null || password.Count == 0)
            {
                return false;
            }

            return !password.Contains(Utils.Encrypt(string.Empty, ENCRYPTION_KEY));
        }

    }
}
