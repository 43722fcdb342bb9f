/*
 * Hosts a list of child elements and shows one at a time through a transition control, exposing
 * the shown child as SelectedElement. The Next and Previous commands, the mouse wheel and
 * MoveToNext all step through ControlList with wrap-around. Before each step, a Random effect is
 * announced again so that a new effect is picked. TransitionEffect takes the effect name from
 * TransitionConfigurationProperties and is empty while animation is off. Adding, removing and
 * initialization keep the selection on a child in the list, and printing visits every child in
 * turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows;
using System.Linq;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using BoardUtilities;
using BoardUtilities.Globalization;
using System.ComponentModel;
using BoardToolbox.Controls;

namespace DravaBex.Controls
{
    /// <summary>
    /// Interaction logic for TransitionContainerControl.xaml
    /// </summary>
    public partial class TransitionContainerControl : IBoardSlideShowControl, IBoardGenericWrapperControl, IForceContentPrintingInitialization
    {
        #region Fields
        /// <summary>
        /// Both collections are built on first read and then kept for the life of the control.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        private FrameworkElement _selectedElement;
        private bool _isAnimationEnabled = true;
        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets if the animations should be played or not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAnimationEnabled
        {
            get
            {
                return _isAnimationEnabled;
            }
            set
            {
                _isAnimationEnabled = value;
                // TransitionEffect depends on this flag, so it is announced too; without that,
                // bindings would keep showing the old effect.
                NotifyPropertyChanged("IsAnimationEnabled");
                NotifyPropertyChanged("TransitionEffect");
            }
        }

        /// <summary>
        /// Utility function, it transform the value held inside the TransformsEffect
        /// property in a string so it can be use inside the RadTransition control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TransitionEffect
        {
            get
            {
                if (!IsAnimationEnabled)
                    return string.Empty;

                // Throws if ConfigurationProperties is not a TransitionConfigurationProperties,
                // and fails with a null reference if it is unset.
                return GetConfigurationProperties().TransformsEffectString;
            }
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both names change what TransitionEffect reports, so each is forwarded as a
            // TransitionEffect notification; other property changes are ignored here.
            if (e.PropertyName == "TransformsEffectString" || e.PropertyName == "TransformsEffect")
            {
                NotifyPropertyChanged("TransitionEffect");
            }
        }

        /// <summary>
        /// The actual element that should be display.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement SelectedElement
        {
            get
            {
                return _selectedElement;
            }
            set
            {
                _selectedElement = value;
                NotifyPropertyChanged("SelectedElement");
            }
        }

        /// <summary>
        /// List of all the children that are hosted by this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // The ribbon order puts this control's own panels first (transition, slide show
                // and font), followed by those of the base class.
                if(_ribbonConfigurationControls == null)
                { 
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new TransitionConfiguration());
                    _ribbonConfigurationControls.Add(new SlideShowConfigurator());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }

                return _ribbonConfigurationControls;
            }
        }

        /// <summary>
        /// List of all the children that are hosted by this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if(_windowConfigurationControls == null)
                { 
                    // The window list uses a different order from the ribbon: transition and font,
                    // then the base panels, with the slide show panel last.
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new TransitionConfiguration());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                    _windowConfigurationControls.Add(new SlideShowConfigurator());
                }

                return _windowConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                base.ConfigurationProperties = value;
                // Replacing the properties object changes the effect source, so TransitionEffect
                // is announced again.
                NotifyPropertyChanged("TransitionEffect");
            }
        }

        #region Commands

        public ICommand Next { get; private set; }
        public ICommand Previous { get; private set; }
        #endregion

        #endregion

        public TransitionContainerControl()
        {
            // The properties object is assigned before InitializeComponent, so TransitionEffect
            // and GetConfigurationProperties already find a TransitionConfigurationProperties when
            // the markup loads; the slide show is switched on by default.
            Next = new RelayCommand(this.SelectNext);
            Previous = new RelayCommand(this.SelectPrevious);

            ConfigurationProperties = new TransitionConfigurationProperties();
            ConfigurationProperties.EnableSlideShow = true;
            InitializeComponent();
        }

        #region Functions

        /// <summary>
        /// Selects the first child when nothing is selected; with an empty list it does nothing.
        /// </summary>
        private void SetSelectedElement()
        {
            // This only fills an empty selection; an existing selection is kept here, and
            // OnControlRemoved clears it when its element leaves the list.
            if(SelectedElement == null && ControlList.Any())
                SelectedElement = ControlList.First();
        }

        /// <summary>
        /// Casts the base ConfigurationProperties; an object of another type throws
        /// InvalidCastException.
        /// </summary>
        public TransitionConfigurationProperties GetConfigurationProperties()
        {
            return (TransitionConfigurationProperties) ConfigurationProperties;
        }

        private void SetRandomEffect()
        {
            // Only for Random: the notification makes TransformsEffectString be read again, which
            // draws a different effect for the coming step; fixed effects need no notice.
            if (GetConfigurationProperties().TransformsEffect == TransformsEffectType.Random)
            {
                GetConfigurationProperties().NotifyTransformEffect();
            }
        }

        public override void ActivateControl(FrameworkElement control)
        {
            // Ignored when nothing is shown yet or when there is at most one child; the given
            // control is taken as it is, without checking that it is in ControlList.
            if (SelectedElement == null) return;
            if(ControlList.Count() <= 1) return;

            SelectedElement = control;
        }

        /// <summary>
        /// This method gets the next element in the ChildControl collection and sets
        /// the SelectedElement with that new control.
        /// </summary>
        private void SelectNext()
        {
            if (SelectedElement == null) return;
            if(ControlList.Count() <= 1) return;

            var index = ControlList.IndexOf(SelectedElement);
            // Wraps past the end: with three children and index 2 selected, the index becomes 3
            // and is reset to 0.
            index++;
            if (index >= ControlList.Count())
                index = 0;

            // The effect is refreshed before the selection changes, so the transition to the new
            // child uses it.
            SetRandomEffect();
            SelectedElement = ControlList[index];
        }

        /// <summary>
        /// This method gets the previous element in the ChildControl collection and sets
        /// the SelectedElement with that new control.
        /// </summary>
        private void SelectPrevious()
        {
            if (SelectedElement == null) return;
            if (ControlList.Count() <= 1) return;

            var index = ControlList.IndexOf(SelectedElement);
            index--;
            // Wraps before the start: from index 0 the step gives -1, which becomes Count - 1, the
            // last child.
            if (index < 0)
                index = ControlList.Count() - 1;

            SetRandomEffect();
            SelectedElement = ControlList[index];
        }

        private void TransitionMouseWheelEvent(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            if (ControlList.Count == 0 || _selectedElement == null)
                return;

            // A positive delta steps forward; a negative or zero delta steps back.
            if (e.Delta > 0)
            {
                SelectNext();
            }
            else
            {
                SelectPrevious();
            }
            // Marking the event handled stops the wheel event from routing further up the element
            // tree.
            e.Handled = true;
        }

        #endregion

        #region Overrides

        protected override FrameworkElement GetPlaceHolder()
        {
            return placeHolder;
        }

        protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
        {
            base.AddElementToControlList(element, dropPosition);
            // A newly dropped element is shown at once and replaces any current selection.
            SelectedElement = element;
        }

        protected override void OnControlAdded(System.Collections.IList addedControls, int startingIndex)
        {
            // Only fills an empty selection, so adding children does not move away from the child
            // being shown.
            SetSelectedElement();
        }

        protected override void OnControlRemoved(System.Collections.IList removedControls, int startingIndex)
        {
            // Clears the selection if its element was among those removed. SetSelectedElement then
            // falls back to the first remaining child, or leaves the selection null when the list
            // is empty.
            if (SelectedElement != null && !ControlList.Contains(SelectedElement))
                SelectedElement = null;
            SetSelectedElement();
        }

        #endregion

        #region IBoardPrintControl Implementation

        /// <summary>
        /// This method is use to initialize the content of a given control for printing.
        /// </summary>
        /// <remarks>This method has to be override in the derived objects to provide a more specific behavior.</remarks>
        public override void InitializeContentForPrinting()
        {
            // With animation off, TransitionEffect is empty. Each child is then made the selection
            // in turn, laid out, and given the chance to prepare its inner control for printing.
            IsAnimationEnabled = false;
            // Store the selected element for latter restoration.
            var element = SelectedElement;
            foreach (var control in ControlList)
            {
                SelectedElement = control;
                control.UpdateLayout();
                RadTransitionControl.UpdateLayout();
                BoardContext.DoEvents();
                var innerControl = GetUserDroppedObject(control);
                if (innerControl is IBoardInitializeForPrinting)
                    ((IBoardInitializeForPrinting)innerControl).InitializeContentForPrinting();
            }
            // Restores the selection saved before the loop, which may be null, and then turns
            // animation back on.
            SelectedElement = element;
            IsAnimationEnabled = true;
        }

        public override void Dispose()
        {
            SelectedElement = null;

            base.Dispose();
        }

        #endregion

        #region IBoardInitialization implementation
        /// <summary>
        /// This method is used to initialize all the child controls.
        /// </summary>
        /// <remarks>This function has to be overrint in all the derived objects to provide a more specific implementation</remarks>
        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();

            // After base initialization, makes sure a child is shown if any exist.
            SetSelectedElement();
        }

        #endregion

        public override string GetObjectFriendlyName
        {
            get
            {
                return Localize.Me("Transition Container");
            }
        }

        public BoardUtilities.IBoardToolboxControl GetInnerControl()
        {
            // A wrapped element is unwrapped one level through its own GetInnerControl; any other
            // element is returned only if it is an IBoardToolboxControl, otherwise null.
            if (_selectedElement is IBoardGenericWrapperControl)
                return ((IBoardGenericWrapperControl)_selectedElement).GetInnerControl();

            return _selectedElement as IBoardToolboxControl;
        }

        public void MoveToNext()
        {
            // Behaves like the Next command, including the random-effect refresh and the guard for
            // a single child.
            SelectNext();
        }

        public override void Accept(BoardToolbox.IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
