/*
 * Shows a clickable button on a board screen whose text joins a caption with a value taken from
 * the control's layout. The caption in the configuration properties is parsed for substitutions
 * into CaptionText, and the layout result goes into LabelLayt; FullText joins the two, and changes
 * to either raise FullText. DisplayLayoutResult fills LabelLayt, or shows a bitmap background when
 * the value cube is a binary-image algorithm. AddSilverlightControl copies the same state onto a
 * TransitButton, running the layout and parsing the caption before it reads FullText. Clicks may
 * take navigation, screen and procedure values from the layout before passing configuration
 * properties to Clicked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using Utilities = BoardClientLibrary.BoardClientUtils;
using System.Linq;
using BoardUtilities.Globalization;
using BoardSharedStructures;
using BoardClientLibrary;
using System.Collections.Concurrent;
using System.Windows.Media.Imaging;
using BoardUtilities;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for ButtonControl.xaml
    /// </summary>
    public sealed partial class ButtonControl : BoardClickableControl, ISilverlightControlProvider, INotPrintable, INotMaximizable, IStringSubstitution
    {
        #region Fields

        /// <summary>
        /// Built on first read of RibbonConfigurationControls and reused after that.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        /// <summary>
        /// Built on first read of WindowConfigurationControls and reused after that.
        /// </summary>
        private BoardConfigurationControlCollection _windowConfigurationControls;
        /// <summary>
        /// Parsed caption; when null or empty, CaptionText falls back to the raw Caption.
        /// </summary>
        private string m_captionText;
        /// <summary>
        /// Backing field of LabelLayt, holding the layout value shown after the caption.
        /// </summary>
        private string _l;

        #endregion

        #region SilverLight Connection

        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters,
            ServerFilters serverFilters, BoardServerInterface.BoardLayoutDirectProxyResult layoutResults, 
            Action<TransitToolboxControl, BoardToolboxControl, BoardServerInterface.BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid,
            Screen screen)
        {
            // The layout is executed for the new TransitButton first, so Layout and Result can be
            // checked and read below.
            var transitButton = new TransitButton(this, masterObjectGuid);
            ExecuteLayoutAndAddSilverlightControl(transitButton, targetList, layoutResults, ExecuteLayoutCallback);
            
            if (Layout != null && LayoutUtilities.IsExecutable(Layout))
            {
                // Fills LabelLayt, which FullText needs below, and sets the background.
                DisplayLayoutResult();
                SetLayoutOptions(this, transitButton, Result);
            }
          
            // Parsing happens with the given screen and filters before FullText is read, so the
            // caption copied below is the parsed one joined with LabelLayt.
            DisplayParsedString(screen, clientFilters, serverFilters);
            //Caption isn't a dependency property, so assign it manually.
            transitButton.ButtonConfigurationProperties.Caption = FullText;
            transitButton.ButtonConfigurationProperties.IsEnabled = IsEnabled;
            return transitButton;
        }

        public static void SetLayoutOptions(BoardClickableControl ctrl, TransitButton silverBtn, LayoutResponse result)
        {
            // Hidden gives full transparency. Otherwise an opacity below 1 is turned into a
            // percentage: for example, Opacity 0.4 gives TransparencyAlpha 40. This only happens
            // if transparency is not already on, so an alpha set before is kept.
            if (ctrl.Visibility == Visibility.Hidden)
            {
                silverBtn.ButtonConfigurationProperties.IsTransparent = true;
                silverBtn.ButtonConfigurationProperties.TransparencyAlpha = 0;
            }
            else if (ctrl.Opacity != 1 && silverBtn.ButtonConfigurationProperties.IsTransparent == false)
            {
                silverBtn.ButtonConfigurationProperties.IsTransparent = true;
                silverBtn.ButtonConfigurationProperties.TransparencyAlpha = (ctrl.Opacity*100);
            }


            var valueLayout = ctrl.Layout as ValueControlLayout;
            // A layout parameter value becomes LabelLayout only if it is not blank and not "N/A";
            // otherwise LabelLayout keeps its old value.
            if (valueLayout != null && valueLayout.LayoutParameterCube != null)
            {
                var caption = LayoutUtilities.GetValueToDisplay(ctrl.Layout, result, ValueToDisplayEnum.LayoutParameterCube);
                if (!string.IsNullOrWhiteSpace(caption) && caption != "N/A")
                {
                    silverBtn.ButtonConfigurationProperties.LabelLayout = caption;
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the configuration properties associated with this control
        /// </summary>
        /// <value>Configuration properties</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonControlConfigurationProperties ButtonConfigurationProperties
        {
            // Cast of the base ConfigurationProperties, so anything assigned through that property
            // must be a ButtonControlConfigurationProperties or this getter throws
            // InvalidCastException.
            get { return (ButtonControlConfigurationProperties) ConfigurationProperties; }
            set
            {
                // Goes through the override below, which raises "ConfigurationProperties" before
                // "ButtonConfigurationProperties" is raised here. Both names contain
                // "ConfigurationProperties", so ButtonControl_PropertyChanged re-parses the
                // caption on each.
                ConfigurationProperties = value;
                NotifyPropertyChanged("ButtonConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }
            set
            {
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    // Button-specific configuration controls go in first, followed by those from
                    // the base class.
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    //Button specific controls
                    _ribbonConfigurationControls.Add(new ButtonAppearenceConfiguration());
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    //Generic button stuff
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    // Same layout as the ribbon list, but with the extended appearance
                    // configuration in place of the plain one.
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    //Button specific controls
                    _windowConfigurationControls.Add(new ButtonExtendedAppearenceConfiguration());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    //Generic button stuff
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CaptionText
        {
            get
            {
                // A parsed caption takes precedence; setting it to null or empty makes this return
                // the unparsed Caption.
                if (!string.IsNullOrEmpty(m_captionText))
                    return m_captionText;

                return ButtonConfigurationProperties.Caption;
            }
            set
            {
                // FullText depends on this value, so both notifications are raised.
                m_captionText = value;
                NotifyPropertyChanged("CaptionText");
                NotifyPropertyChanged("FullText");
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LabelLayt
        {
            get
            {
                return _l;
            }
            set
            {
                _l = value;
                NotifyPropertyChanged("FullText");
            }
        }


        public string FullText
        {
            get
            {
                // Joins the non-empty parts with one space: "Sales" and "120" give "Sales 120",
                // only "120" gives "120", and two empty parts give "".
                var retString = new StringBuilder();
                if (!string.IsNullOrEmpty(CaptionText))
                {
                    retString.Append(CaptionText);
                }
                if (!string.IsNullOrEmpty(CaptionText) && !string.IsNullOrEmpty(LabelLayt))
                {
                    retString.Append(" ");
                }
                if (!string.IsNullOrEmpty(LabelLayt))
                {
                    retString.Append(LabelLayt);
                }
                return retString.ToString();
            }
        }

        #endregion

        public string GetValueToDisplay(ValueToDisplayEnum cube)
        {
            // When a value exists, the block behind the chosen cube is looked up. A block whose
            // AlertType is UseLastGoodValueOrValue replaces the value with "XX". The cast assumes
            // Layout is a ValueControlLayout whenever a value is returned.
            var value = LayoutUtilities.GetValueToDisplay(Layout, Result, cube);
            if(!string.IsNullOrEmpty(value))
            {
                var layout = (ValueControlLayout)Layout;
                // new Guid() is Guid.Empty, so an enum value with no case below skips the block
                // lookup and returns the value unchanged.
                var cubeGuid = new Guid();
                switch (cube)
                {
                    case ValueToDisplayEnum.ValueCube:
                        cubeGuid = layout.ValueCubeId;
                        break;
                    case ValueToDisplayEnum.LayoutParameterCube:
                        cubeGuid = layout.LayoutParameterCubeId;
                        break;
                    case ValueToDisplayEnum.VisibilityType:
                        cubeGuid = layout.VisibilityParameterCubeId;
                        break;
                    case ValueToDisplayEnum.OpacityType:
                        cubeGuid = layout.OpacityParameterCubeId;
                        break;
                    case ValueToDisplayEnum.EnabledType:
                        cubeGuid = layout.EnabledParameterCubeId;
                        break;
                }

                if (cubeGuid != Guid.Empty && layout.CoreLayout.Blocks[cubeGuid].AlertType == AlertTypeEnum.UseLastGoodValueOrValue)
                    return "XX";
            }
            return value;
        }

        #region Public Constructors

        public ButtonControl()
        {
            // Properties are assigned before the PropertyChanged handler is subscribed, so this
            // first assignment does not trigger caption parsing.
            var tempConfigurationProperties = new ButtonControlConfigurationProperties { Caption = Localize.Me("Button")};
            ConfigurationProperties = tempConfigurationProperties;
            PropertyChanged += ButtonControl_PropertyChanged;
            InitializeComponent();
            this._button.Click += Button_Click;
        }

        #endregion

        #region Other Members

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);

        }

        private void ButtonControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Contains matches both "ConfigurationProperties" and "ButtonConfigurationProperties".
            // A hand cursor is shown only when the button has an action.
            if (e.PropertyName.Contains("ConfigurationProperties"))
            {
                DisplayParsedString();
                Cursor = ButtonConfigurationProperties.IsActionNone ? null : Cursors.Hand;
            }
        }

        public override void DesignModeChanged(bool isdesignmode)
        {
            base.DesignModeChanged(isdesignmode);
            DisplayParsedString();
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Caption change needs re-parsing, but the cursor is refreshed for any property
            // change, since IsActionNone may have changed.
            if (e.PropertyName == "Caption")
            {
                DisplayParsedString();
            }

            Cursor = ButtonConfigurationProperties.IsActionNone ? null : Cursors.Hand;
        }

        public void DisplayParsedString()
        {
            // If the owner screen no longer exists, the parsed caption is cleared so CaptionText
            // shows the raw Caption.
            if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
            {
                CaptionText = BoardClientUtils.ParseSubtitutionString(ButtonConfigurationProperties.Caption, OwnerScreenObj);
            }
            else
            {
                CaptionText = null;
                NotifyPropertyChanged("CaptionText");
            }
        }

        public void DisplayParsedString(Screen screen, ClientFilters selects, ServerFilters serverFilters)
        {
            // Used when building a TransitButton, where the screen and filters are passed in
            // rather than taken from the owner screen.
            CaptionText = BoardClientUtils.ParseSubtitutionString(ButtonConfigurationProperties.Caption, screen,selects, serverFilters);
        }

        public override BoardClickableControlConfigurationProperties GetConfigurationProperties()
        {
            return ButtonConfigurationProperties;
        }

        protected override void DisplayLayoutResult()
        {
            // With no layout, the value part of FullText is cleared and the base result display is
            // skipped.
            if(Layout == null)
            {
                LabelLayt = string.Empty;
                return;
            }
            base.DisplayLayoutResult();
            //Bitmap logic
            LabelLayt = GetValueToDisplay(ValueToDisplayEnum.ValueCube);
            SetColorCodingOnControl(labelCtrl);

            var setImageBeingDisplayed = false;

            // For a binary-image algorithm, the value string and the database name are given to
            // the converter. If it returns a BitmapImage, the image becomes the background and
            // LabelLayt is cleared so the raw value text is not shown.
            if (((ValueControlLayout)Layout).ValueCube is AlgorithmBlock && ((AlgorithmBlock)((ValueControlLayout)Layout).ValueCube).AlgorithmType == AlgorithmType.BinaryImage)
            {
                var result = _converter.Convert(new object[] { LabelLayt, Layout.CoreLayout.DatabaseName }, null, null, System.Threading.Thread.CurrentThread.CurrentCulture) as BitmapImage;
                //Result can be null if the image blob has not been loaded.
                if (result != null)
                {
                    var imageBrush = new ImageBrush { Stretch = Stretch.Uniform, ImageSource = result };
                    //Displaying a bitmap onto our control
                    StackPanelContent.Background = imageBrush;
                    LabelLayt = string.Empty;
                    setImageBeingDisplayed = true;
                }
            }
            // Resets the background when no image was applied, so an image from an earlier result
            // does not stay.
            if (!setImageBeingDisplayed)
                StackPanelContent.Background = Brushes.Transparent;
            NotifyPropertyChanged("CaptionText");
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The procedure list is only fetched if TryExecuteActionFromLayout invokes this
            // delegate.
            Func<List<string>> getProceduresInDatabase = () => BoardServerInterface.BoardServerInterface.GetDatabaseProcedures(BoardContext.Current.CurrentScreen.DefaultDatabase);

            var actionValues = LayoutUtilities.TryExecuteActionFromLayout(Layout, Result, BoardContext.Current.CurrentCapsule, BoardContext.Current.CurrentScreen.DefaultDatabase, getProceduresInDatabase);
            if (actionValues.IsActionValueLayout)
            {
                // Layout-supplied URL, screen and procedure are set on the object Cloner.Clone
                // returns rather than on ButtonConfigurationProperties, so they apply to this
                // click only.
                var buttonControlConfigurationProperties = Cloner.Clone(ButtonConfigurationProperties);
                buttonControlConfigurationProperties.NavigateUrl = actionValues.NavigateUrl;
                buttonControlConfigurationProperties.Screen = actionValues.ScreenId;
                buttonControlConfigurationProperties.CoreProcedure = actionValues.CoreProcedure;
                Clicked(buttonControlConfigurationProperties);
            }
            else
                Clicked(ButtonConfigurationProperties);
        }

        public override string ToString()
        {
            var guidString = " - " + base.ToString();
            // Gives the caption, or the localized "Empty" when the caption is null or empty,
            // followed by " - " and base.ToString().
            return !string.IsNullOrEmpty(ButtonConfigurationProperties.Caption) ? ButtonConfigurationProperties.Caption + guidString : Localize.Me("Empty") + guidString;
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Button"); }
        }

        protected override void SetMainBackground(Brush background)
        {
            _button.Background = background;
        }

        public override List<string> GetStringsForTranslation()
        {
            // The raw, unparsed Caption goes first, followed by the strings from the base class.
            var stringsList = new List<string> { ButtonConfigurationProperties.Caption };
            stringsList.AddRange(base.GetStringsForTranslation());
            return stringsList;
        }

        public override string GetCaption()
        {
            return ButtonConfigurationProperties.Caption;
        }

        #endregion
    }
}
