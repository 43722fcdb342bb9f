using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolboxControlConfigurator
{
    /// <summary>
    /// The window in which the user sets the configuration of one or more toolbox controls. It
    /// shows the configuration pages of the controls, one tab for each group of pages, and hands
    /// every page the controls to configure. The pages change the controls as the user works;
    /// a caller that wants Cancel to undo the changes keeps a copy of the settings beforehand.
    /// When the window is closed the pages are given back to the controls.
    /// </summary>
    public class ToolboxControlConfiguratorWindow : UserControl
    {
        private static readonly ReadOnlyCollection<BoardBaseControl> NoControls =
            new ReadOnlyCollection<BoardBaseControl>(new BoardBaseControl[0]);

        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TabControl m_Tabs = new TabControl();
        private readonly List<IConfigurationControl> m_Pages = new List<IConfigurationControl>();

        /// <summary>
        /// Creates the window for the given controls.
        /// </summary>
        /// <param name="controls">The controls to configure; the pages are those of the first one.</param>
        /// <param name="title">The name of the controls, shown above the pages.</param>
        /// <param name="showRibbonPanels">Whether the panels that the ribbon shows for the controls
        /// are offered too, besides their window pages.</param>
        public ToolboxControlConfiguratorWindow(List<BoardBaseControl> controls, string title, bool showRibbonPanels)
        {
            var configured = new ReadOnlyCollection<BoardBaseControl>(controls == null ? new List<BoardBaseControl>() : controls.Where(c => c != null).ToList());

            if (configured.Count > 0)
            {
                var owner = configured[0];
                AddPages(owner.WindowConfigurationControls, configured);
                if (showRibbonPanels)
                    AddPages(owner.RibbonConfigurationControls, configured);
            }

            if (m_Tabs.Items.Count == 0)
            {
                m_Tabs.Items.Add(new TabItem
                {
                    Header = Localize.Me("General"),
                    Content = new TextBlock { Text = Localize.Me("This control has no settings."), Margin = new Thickness(10) }
                });
            }
            m_Tabs.SelectedIndex = 0;

            var header = new TextBlock
            {
                Text = title ?? string.Empty,
                FontWeight = FontWeights.Bold,
                FontSize = 14,
                Margin = new Thickness(10, 10, 10, 5)
            };
            var content = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            content.Children.Add(header);
            content.Children.Add(m_Tabs);

            Content = DialogLayout.Frame(content, m_OkButton, m_CancelButton);
            Unloaded += ToolboxControlConfiguratorWindow_Unloaded;
        }

        /// <summary>
        /// Confirms the configuration.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Closes the window; the caller puts back the settings it kept.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        private void AddPages(IEnumerable<IConfigurationControl> pages, ReadOnlyCollection<BoardBaseControl> configured)
        {
            foreach (var page in pages)
            {
                var element = page as FrameworkElement;
                if (element == null || m_Pages.Contains(page))
                    continue;

                Detach(element);
                page.ReferenceObjs = configured;
                m_Pages.Add(page);
                GroupPanel(GroupNameOf(page)).Children.Add(element);
            }
        }

        private static string GroupNameOf(IConfigurationControl page)
        {
            var windowPage = page as BoardWindowsConfigurationControl;
            if (windowPage != null && !string.IsNullOrEmpty(windowPage.GroupName))
                return windowPage.GroupName;
            return Localize.Me("General");
        }

        private StackPanel GroupPanel(string groupName)
        {
            foreach (TabItem tab in m_Tabs.Items)
            {
                if (Equals(tab.Header, groupName))
                    return (StackPanel)((ScrollViewer)tab.Content).Content;
            }

            var panel = new StackPanel { Margin = new Thickness(10) };
            m_Tabs.Items.Add(new TabItem
            {
                Header = groupName,
                Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = panel }
            });
            return panel;
        }

        /// <summary>
        /// Takes a page out of the panel that showed it before, so that it can be shown here.
        /// </summary>
        private static void Detach(FrameworkElement element)
        {
            var panel = element.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(element);
                return;
            }
            var contentControl = element.Parent as ContentControl;
            if (contentControl != null)
                contentControl.Content = null;
        }

        private void ToolboxControlConfiguratorWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= ToolboxControlConfiguratorWindow_Unloaded;
            foreach (var page in m_Pages)
            {
                page.ReferenceObjs = NoControls;
                Detach((FrameworkElement)page);
            }
            m_Pages.Clear();
        }
    }
}
