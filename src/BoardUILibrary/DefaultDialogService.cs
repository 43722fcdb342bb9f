/*
 * Implements IDialogService: each method builds a content control, wraps it in a BoardModalWindow
 * with that control's closing buttons, sets a localized title and shows it. Most windows stay in
 * local variables. The open-screens, icon-picker and save-as dialogs store their window in the
 * shared mWin field, and the first two close through handlers that call TryToDispose to release
 * it. When the icon picker closes with OK, its handler broadcasts the chosen brush through the
 * MvvmLight Messenger, tagged with the id kept in mSenderId. The block window sets two flags
 * before it is shown and resets them when it closes, so a second call made while it is open does
 * nothing.
 */
using System;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardServerInterface;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardLayoutConfigurator;
using BoardUtilities;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight.Messaging;
using ViewModelUtils;

namespace BoardUILibrary
{
    public class DefaultDialogService : IDialogService
    {
        /// <summary>
        /// Content of the open-screens window while it is shown; WindowClosed sets it back to null.
        /// </summary>
        private OpenScreensDialog openScrDlg;

        /// <summary>
        /// Id of the most recent caller of ShowOpenScreensDialog or ShowSelectBoardIconDialog.
        /// Win_WindowClosed reads it when sending the icon message, so each new call replaces the
        /// id used for the next message.
        /// </summary>
        private Guid mSenderId;
        /// <summary>
        /// Window most recently shown by the open-screens, icon-picker or save-as methods;
        /// TryToDispose disposes it and sets it to null.
        /// </summary>
        private BoardModalWindow mWin;

        /// <summary>
        /// Cap checked only before a placeholder is created for an empty slot. Existing blocks can
        /// still be edited when the layout is at the cap.
        /// </summary>
        private const int MAX_BLOCKS = 702;

        /// <summary>
        /// Id of the block in the open block window, or Guid.Empty when no block window is open.
        /// </summary>
        private Guid m_currentlyEditedBlock;
        /// <summary>
        /// Guard read at the start of ShowBlockWindow, set before the window is shown and cleared
        /// in its close handler.
        /// </summary>
        private bool m_BlockWindowIsIOpen = false;

        /// <summary>
        /// Opens the dialog that lists the screens or masks to open.
        /// </summary>
        /// <param name="senderId">The id of the sender that requests this operation.</param>
        /// <param name="type">Whether screens or masks are listed.</param>
        public void ShowOpenScreensDialog(Guid senderId, ScreenType type)
        {
            mSenderId = senderId;

            // With no capsule loaded nothing is shown, but mSenderId has already been replaced.
            if (BoardContext.Current.CurrentCapsule == null)
            {
                return;
            }

            openScrDlg = new OpenScreensDialog(type, mSenderId);
            mWin = new BoardModalWindow(openScrDlg, openScrDlg.OkButton, openScrDlg.CancelButton);
            // WindowClosed clears openScrDlg and disposes mWin whichever button closed the window.
            mWin.WindowClosed += WindowClosed;
            mWin.Title = Localize.Me(type == ScreenType.Screen ? "Open screens" : "Open masks");
            mWin.ShowDialog(350, 500, true);
        }

        public void ShowSelectBoardIconDialog(Guid senderId, System.Windows.Media.ImageBrush Icon)
        {
            mSenderId = senderId;
            // The current icon brush is handed to the configuration window, which opens on its
            // icon-picker tab.
            var configurationWindow = new CustomBackgroundConfigurationWindow(Icon, BackgroundTabs.IconPicker, true);
            mWin = new BoardModalWindow(
                configurationWindow,
                configurationWindow.OkButton,
                configurationWindow.CancelButton)
                {
                    Title = Localize.Me("Custom Background")
                };

            // The icon is only sent from this handler, and only when the OK button closed the
            // window.
            mWin.WindowClosed += Win_WindowClosed;
            mWin.ShowDialog();
        }

        public bool ShowFastTrackSaveAsDialog(string initialName, out string chosenName)
        {
            var fswindow = new SaveConfigurationControl() { FileName = initialName };
            mWin = new BoardModalWindow(fswindow, fswindow.OkButton, fswindow.CancelButton)
            {
                Title = Localize.Me("Choose a new name")
            };

            mWin.ShowDialog(300, 150, true);
            // chosenName is filled from the control whichever button was used, so callers rely on
            // the returned Result to know whether to use it.
            chosenName = fswindow.FileName;
            return fswindow.Result;
        }

        public bool ShowFastTrackRenameDialog(string suggestedName, out string chosenName)
        {
            var fswindow = new RenameQueryControl(suggestedName);
            var win = new BoardModalWindow(fswindow, fswindow.OkButton, fswindow.CancelButton)
            {
                Title = Localize.Me("Rename")
            };

            win.ShowDialog(300, 150, true);
            // As with save-as, the name is copied out on every close and the Result flag tells the
            // caller how to treat it.
            chosenName = fswindow.QueryName;
            return fswindow.Result;
        }

        public void ShowNewCompositeContainerDialog(IBoardToolboxControlWithLayout pControl, ClientFilters pFilters, string pName)
        {
            var configurationWindow = new NewMiniScreenDialog(pControl, pFilters, pName);

            var win = new BoardModalWindow(
                configurationWindow,
                configurationWindow.OkButton,
                configurationWindow.CancelButton)
            {
                Title = Localize.Me("New " + CartConstants.DEFAULT_MINISCREEN_NAME)
            };
            win.ShowDialog(500, 200, true);
        }

        protected virtual void Win_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            // The type test comes before each cast, so content of any other type skips the message
            // and only goes on to disposal.
            if (args.DialogContent is CustomBackgroundConfigurationWindow && args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
            {
                var param = new BrushValueCommandParameter();
                param.Value = ((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties;
                // The configuration window's TempProperties is cast to ImageBrush before it is put
                // in the BoardIconMessage.
                var icon = (System.Windows.Media.ImageBrush)param.Value;
                Messenger.Default.Send(new BoardIconMessage(mSenderId, icon));
            }

            // Runs for OK, Cancel or any other close, so mWin is released in every case.
            TryToDispose();
        }

        private void WindowClosed(object sender, DialogCloseEventArgs e)
        {
          // Drops the reference to the finished dialog before the window itself is released.
          openScrDlg = null;
            TryToDispose();
        }

        private void TryToDispose()
        {
            // The null check turns a repeat call into a no-op; the handler is removed before
            // Dispose and the field is cleared afterwards.
            if (mWin != null)
            {
                mWin.WindowClosed -= Win_WindowClosed;
                mWin.Dispose();
                mWin = null;
            }
        }

        public void ShowCubeVersionsConfigurator(Cube cube, ICubeVersionsOwner control)
        {
            // The closing buttons come from the control's own GetClosingButtons rather than an OK
            // and Cancel pair.
            var ctrl = new CubeVersionsConfigurationControl(cube, control);
 
            var win = new BoardModalWindow(
                ctrl,
                ctrl.GetClosingButtons())
            {
                Title = Localize.Me("Cube Versions")
            };

            win.ShowDialog();
        }

        public void ShowChangePassword()
        {
            var strr = new ChangePasswordDialog();
            var win = new BoardModalWindow(strr, strr.OkButton, strr.CancelButton);
            win.ShowDialog(350, 255, false);
        }

        public void ShowLayoutInDrill(Guid OwnerScreen, DataViewLayout layout, LayoutResponse resp)
        {
            // The preview drill-down gets a fresh id, an empty DrillDownHashtable, default
            // configuration properties and a single root ParentDrillDown with null, an empty name,
            // zero values and an empty page list.
            var drill = new DXDrillDownControl(
                Guid.NewGuid(),
                layout,
                new DrillDownHashtable(),
                resp,
                new DataViewConfigurationProperties(),
                new System.Collections.Generic.List<ParentDrillDown>() { new ParentDrillDown(null, string.Empty, 0, 0, new System.Collections.Generic.List<LayoutEntityByPage>()) }, 
                OwnerScreen,
                true, null, null,false,DrillDownControlMode.TileLayout, false);

            // drill.Close is the only button that closes this window.
            var win = new BoardModalWindow(drill, drill.Close)
            {
                Title = Localize.Me("Preview Layout")
            };

            win.ShowDialog(800, 400, 0, 0, true, false, true);
        }

        public void ShowModifiableLayoutInDrill(DataViewLayout layout, LayoutResponse resp)
        {
            // DisableDrillDown is set so the previewed layout cannot be drilled into further.
            var drill = new DXExternalDrillDownControl(
                Guid.NewGuid(),
                layout,
                resp,
                new DataViewConfigurationProperties() { DisableDrillDown = true },
                true);

            var win = new BoardModalWindow(drill, drill.Close)
            {
                Title = Localize.Me("Preview Layout")
            };

            win.ShowDialog(800, 400, 0, 0, true, false, true);
        }

        public void ShowBlockWindow(int selectedIndex, Layout layout, bool isOfficeAddIn,bool canUseMultiValueAlert,System.Action callback)
        {
            // A negative slot index, or a block window that is already open, makes the call do
            // nothing.
            if (selectedIndex < 0 || this.m_BlockWindowIsIOpen)
            {
                return;
            }

            Block block = layout.CoreLayout.GetBlockByPos(selectedIndex);

            // An empty slot gets a new placeholder block. For example, with 702 blocks in the
            // layout, clicking an empty slot shows the limit message, while clicking an existing
            // block still opens it.
            if (block == null)
            {
                if (layout.CoreLayout.Blocks.Count >= MAX_BLOCKS)
                {
                    BoardMessageBox.Show("The maximum number of blocks has been reached.");
                    return;
                }

                // The placeholder takes the layout's database and row totals and is positioned at
                // the clicked slot.
                block = new PlaceholderBlock(layout.CoreLayout.DatabaseName, layout.CoreLayout.RowTotals) { Position = selectedIndex};
            }

            var window = new BlockWindow(
                                         block,
                                         canUseMultiValueAlert,
                                         layout,
                                         isOfficeAddIn,layout.CoreLayout.Blocks.Values);

            // In the Office add-in the content size is set explicitly to 600 by 655, the same size
            // passed to ShowDialog below.
            if (isOfficeAddIn)
            {
                window.Width = 600;
                window.Height = 655;
            }

            var win = new BoardModalWindow(window, window.OkButton, window.CancelButton);

            // Both fields are set before ShowDialog, so any call made while the window is open
            // returns at the guard above.
            this.m_currentlyEditedBlock = block.ID;
            this.m_BlockWindowIsIOpen = true;

            win.Title = Localize.Me("Block Configuration");
            // On any close the edit state is reset first, and only then is the optional callback
            // invoked.
            win.WindowClosed += (sender, e) =>
                {
                    this.m_currentlyEditedBlock = Guid.Empty;
                    this.m_BlockWindowIsIOpen = false;
                    if (callback != null)
                    {
                        callback.Invoke();
                    }
                };

            win.ShowDialog(600, 655, true);
        }
    }
}
