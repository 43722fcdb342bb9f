using System.Drawing;

namespace BoardToolbox.Controls
{
    public static class Utilities
    {
        /// <summary>
        /// Captures the whole desktop window.
        /// </summary>
        public static Image CaptureScreen()
        {
            return CaptureWindow(User32.GetDesktopWindow());
        }

        public const int SRCCOPY = 13369376;

        /// <summary>
        /// Copies a window's current on-screen pixels into a GDI+ image; content hidden behind
        /// other windows or off screen is not drawn by the window itself.
        /// </summary>
        public static Image CaptureWindow(System.IntPtr handle)
        {
            var windowDC = User32.GetWindowDC(handle);
            var winRect = new RECT();
            User32.GetWindowRect(handle, ref winRect);

            // Size comes from the window rectangle, e.g. left 100 and right 740 give a width of
            // 640.
            int width = winRect.right - winRect.left;
            int height = winRect.bottom - winRect.top;

            var hMemDC = Gdi32.CreateCompatibleDC(windowDC);
            var bitmap = Gdi32.CreateCompatibleBitmap(windowDC, width, height);
            var oldBitmap = Gdi32.SelectObject(hMemDC, bitmap);
            Gdi32.BitBlt(hMemDC, 0, 0, width, height, windowDC, 0, 0, SRCCOPY);
            // The original bitmap goes back into the memory DC before DeleteDC, so the DC no
            // longer holds the captured bitmap when it is deleted.
            Gdi32.SelectObject(hMemDC, oldBitmap);
            Gdi32.DeleteDC(hMemDC);
            User32.ReleaseDC(handle, windowDC);

            // FromHbitmap makes a managed copy, which is why the GDI bitmap can be deleted right
            // after.
            var image = Image.FromHbitmap(bitmap);

            Gdi32.DeleteObject(bitmap);

            return image;
        }

        /// <summary>
        /// Asks the user to confirm an action protected by a password and, when
        /// <paramref name="askPassword"/> is set, to type the password.
        /// </summary>
        /// <param name="confirmMessage">The title of the prompt.</param>
        /// <param name="comment">The text of the prompt.</param>
        /// <param name="askPassword">Whether a password is asked for.</param>
        /// <param name="savedPassword">The password remembered earlier, filled in; null for none.</param>
        /// <returns>The answer, or null when the user gave the action up.</returns>
        public static PasswordAnswer AskPassword(string confirmMessage, string comment, bool askPassword, string savedPassword = null)
        {
            var dialog = new PasswordPromptDialog(comment, askPassword, savedPassword);
            using (var window = new BoardUILibrary.BoardModalWindow(dialog, dialog.OkButton, dialog.CancelButton))
            {
                window.Title = string.IsNullOrEmpty(confirmMessage) ? BoardUtilities.Globalization.Localize.Me("Password") : confirmMessage;
                return window.ShowDialog(360, askPassword ? 220 : 160, false) == true ? dialog.GetAnswer() : null;
            }
        }
    }
}
