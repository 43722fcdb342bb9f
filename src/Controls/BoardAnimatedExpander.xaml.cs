/*
 * A WPF expander control that shows contextual action buttons, standard action buttons and an
 * optional customizations element, with a partial and a full expanded state. When StandardActions
 * is set to a non-null list, the change callback takes a snapshot of each button's visibility.
 * HideStandardActions collapses all of them and ShowStandardActions restores the snapshot, while
 * ForceStandardActionVisibility changes both the button and its snapshot entry so that a later
 * restore keeps the forced value. PartiallyExpand hides the standard actions and customizations
 * and shows the More button, whose command runs FullyExpand to bring them back. Collapse runs
 * FullyExpand first and then collapses the contextual buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls;
using BoardUtilities.Globalization;
using GalaSoft.MvvmLight.Command;

namespace BoardToolbox.Controls
{
    [ContentProperty("Customizations")]
    public partial class BoardAnimatedExpander : INotifyPropertyChanged
    {
        public static readonly DependencyProperty ContextualActionsProperty =
            DependencyProperty.Register("ContextualActions", typeof(List<AnimatedExpanderButtonViewModel>), typeof(BoardAnimatedExpander));

        /// <summary>
        /// Only StandardActions has a change callback, because only its buttons need a visibility
        /// snapshot.
        /// </summary>
        public static readonly DependencyProperty StandardActionsProperty =
            DependencyProperty.Register("StandardActions", typeof(List<AnimatedExpanderButtonViewModel>), typeof(BoardAnimatedExpander), new PropertyMetadata(null, PropertyChangedCallback));

        public static readonly DependencyProperty CustomizationsHeaderProperty =
            DependencyProperty.Register("CustomizationsHeader", typeof(string), typeof(BoardAnimatedExpander));

        public static readonly DependencyProperty CustomizationsProperty =
            DependencyProperty.Register("Customizations", typeof(FrameworkElement), typeof(BoardAnimatedExpander));

        public static readonly DependencyProperty ForceToolbarOpenProperty =
            DependencyProperty.Register("ForceToolbarOpen", typeof (bool), typeof (BoardAnimatedExpander));

        private bool _isExpanded;
        /// <summary>
        /// Snapshot of the standard buttons' visibility, index-aligned with StandardActions. It
        /// stays null until StandardActions is first set to a non-null list and is rebuilt only
        /// when the property gets a new list, so adding buttons to the same list instance leaves it
        /// out of step.
        /// </summary>
        private List<Visibility> _standardActionsVisibliVisibilities;

        private Visibility _moreVisibility = Visibility.Collapsed;
        private Visibility _primaryButtonsVisibility = Visibility.Collapsed;
        private RelayCommand _moreCommand;
        /// <summary>
        /// Starts true, matching the state FullyExpand produces.
        /// </summary>
        private bool _IsFullyExpanded = true;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises change notification for the plain CLR properties below; the dependency properties
        /// notify through WPF instead.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public List<AnimatedExpanderButtonViewModel> ContextualActions
        {
            get { return (List<AnimatedExpanderButtonViewModel>)GetValue(ContextualActionsProperty); }
            set { SetValue(ContextualActionsProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var expander = dependencyObject as BoardAnimatedExpander;
            // A null list leaves the previous snapshot in place.
            if (expander == null || dependencyPropertyChangedEventArgs.NewValue == null)
                return;

            expander.GetStandardActionsVisibilities();
        }

        public List<AnimatedExpanderButtonViewModel> StandardActions
        {
            get { return (List<AnimatedExpanderButtonViewModel>)GetValue(StandardActionsProperty); }
            set { SetValue(StandardActionsProperty, value); }
        }

        public string CustomizationsHeader
        {
            get { return (string)GetValue(CustomizationsHeaderProperty); }
            set { SetValue(CustomizationsHeaderProperty, value); }
        }

        public FrameworkElement Customizations
        {
            get { return (FrameworkElement)GetValue(CustomizationsProperty); }
            set { SetValue(CustomizationsProperty, value); }
        }

        public bool ForceToolbarOpen
        {
            get { return (bool)GetValue(ForceToolbarOpenProperty); }
            set { SetValue(ForceToolbarOpenProperty, value); }
        }

        public RelayCommand MoreCommand
        {
            // Created on first access and then reused, so every binding gets the same command
            // instance.
            get { return _moreCommand ?? (_moreCommand = new RelayCommand(FullyExpand)); }
        }

        public Visibility MoreVisibility
        {
            get { return _moreVisibility; }
            set { _moreVisibility = value; NotifyPropertyChanged("MoreVisibility"); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; NotifyPropertyChanged("IsExpanded"); }
        }

        public bool IsFullyExpanded
        {
            get { return _IsFullyExpanded; }
            set { _IsFullyExpanded = value; NotifyPropertyChanged("IsFullyExpanded"); }
        }

        public Visibility ContextualActionsVisibility
        {
            get { return _primaryButtonsVisibility; }
            set { _primaryButtonsVisibility = value; NotifyPropertyChanged("ContextualActionsVisibility"); }
        }

        public BoardAnimatedExpander()
        {
            InitializeComponent();
        }

        private void GetStandardActionsVisibilities()
        {
            _standardActionsVisibliVisibilities = new List<Visibility>();
            foreach (var standardAction in StandardActions)
            {
                _standardActionsVisibliVisibilities.Add(standardAction.Visibility);
            }
        }

        public void ForceStandardActionVisibility(AnimatedExpanderButtonViewModel button, Visibility visibility)
        {
            button.Visibility = visibility;
            // If the button isn't in StandardActions, IndexOf returns -1 and the indexer throws,
            // after the button's own Visibility has already changed.
            _standardActionsVisibliVisibilities[StandardActions.IndexOf(button)] = visibility;
        }

        public void Collapse()
        {
            // FullyExpand restores the standard buttons and shows the contextual area; the steps
            // after it then collapse the contextual area and its buttons again.
            FullyExpand();
            ForceToolbarOpen = false;

            ContextualActionsVisibility = Visibility.Collapsed;
            IsFullyExpanded = true;
            UpdateContextualActionsVisibility(Visibility.Collapsed);
            ShowStandardActions();
        }

        private void ShowStandardActions()
        {
            // Each snapshot entry is paired with the button at the same index, so StandardActions
            // must hold the same buttons in the same order as when the snapshot was taken.
            for (int i = 0; i < _standardActionsVisibliVisibilities.Count; i++)
            {
                StandardActions[i].Visibility = _standardActionsVisibliVisibilities[i];
            }
        }

        private void HideStandardActions()
        {
            // The snapshot is left untouched, so ShowStandardActions can bring back each button's
            // earlier visibility.
            foreach (var standardAction in StandardActions)
            {
                standardAction.Visibility = Visibility.Collapsed;
            }
        }

        public void PartiallyExpand()
        {
            // The contextual area is made visible while each contextual button is collapsed, and
            // ForceToolbarOpen stays set until FullyExpand or Collapse clears it.
            MoreVisibility = Visibility.Visible;
            ContextualActionsVisibility = Visibility.Visible;
            IsFullyExpanded = false;
            ForceToolbarOpen = true;

            CollapseCustomizations();
            UpdateContextualActionsVisibility(Visibility.Collapsed);
            HideStandardActions();
        }

        private void CollapseCustomizations()
        {
            IsFullyExpanded = false;
            // Hidden, unlike Collapsed, keeps the layout space of the customizations.
            if (Customizations != null)
                Customizations.Visibility = Visibility.Hidden;
        }

        private void FullyExpand()
        {
            // Reverses PartiallyExpand; MoreCommand calls it when the user asks for more.
            IsFullyExpanded = true;
            ContextualActionsVisibility = Visibility.Visible;
            // Needs the snapshot to be set, or this throws.
            if (Customizations != null)
                Customizations.Visibility = Visibility.Visible;
            MoreVisibility = Visibility.Collapsed;
            ShowStandardActions();
            ForceToolbarOpen = false;
        }

        private void UpdateContextualActionsVisibility(Visibility visibility)
        {
            // Throws if ContextualActions is null, so Collapse and PartiallyExpand both need it to
            // be set first.
            foreach (var actionViewModel in ContextualActions)
            {
                actionViewModel.Visibility = visibility;
            }
        }

        /// <summary>
        /// Mirrors the expander's collapsed and expanded events into IsExpanded so that its
        /// listeners are notified.
        /// </summary>
        private void Expander_OnCollapsed(object sender, RoutedEventArgs e)
        {
            IsExpanded = false;
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            IsExpanded = true;
        }
    }
}
