using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog that lists the screens, or the masks, of the open capsule, sorted by name; OK
    /// opens those picked, each in a tab of its own. A double click opens one at once.
    /// </summary>
    public class OpenScreensDialog : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("Open", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly ListBox m_Screens = new ListBox { SelectionMode = SelectionMode.Extended, Margin = new Thickness(10) };

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        /// <param name="type">Whether the screens (any type but a mask) or the masks
        /// (<see cref="ScreenType.Template"/>, also named <see cref="ScreenType.Mask"/>) are listed.</param>
        /// <param name="senderId">The identity of the part of the workspace that asks; the screens
        /// open in the workspace whoever asks.</param>
        public OpenScreensDialog(ScreenType type, Guid senderId)
        {
            var capsule = BoardContext.Current.CurrentCapsule;
            bool masks = type == ScreenType.Template;
            var list = capsule == null ? null : (masks ? capsule.ScreenTemplateList : capsule.ScreenList);
            if (list != null)
            {
                var entries = new List<KeyValuePair<Guid, string>>();
                foreach (DictionaryEntry entry in list)
                    entries.Add(new KeyValuePair<Guid, string>((Guid)entry.Key, (string)entry.Value));
                foreach (var entry in entries.OrderBy(e => e.Value, StringComparer.CurrentCultureIgnoreCase))
                    m_Screens.Items.Add(new ListBoxItem { Content = entry.Value, Tag = entry.Key });
            }

            m_Screens.SelectionChanged += (sender, e) => m_OkButton.IsEnabled = m_Screens.SelectedItems.Count > 0;
            m_Screens.MouseDoubleClick += (sender, e) =>
            {
                if (m_Screens.SelectedItems.Count > 0)
                    m_OkButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, m_OkButton));
            };
            m_OkButton.IsEnabled = false;
            m_OkButton.Click += OkButton_Click;
            Content = DialogLayout.Frame(m_Screens, m_OkButton, m_CancelButton);
        }

        /// <summary>
        /// Opens the screens picked.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Opens nothing.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (ListBoxItem item in m_Screens.SelectedItems.OfType<ListBoxItem>().ToList())
            {
                WorkspaceCommands.GoToScreen.Execute(new GotoScreenParameter { Screen = (Guid)item.Tag }, BoardContext.Current.MainWindow);
            }
        }
    }
}
