/*
 * Shows a caption with a value from a layout result after it, in a label that can be clicked to
 * run a configured action, and also renders itself as a transit button for web and mobile clients.
 * Changes to the configuration properties reparse the caption's substitution tokens into
 * CaptionText. DisplayLayoutResult fills LabelLayt, applies color coding or an image background,
 * and caches the resulting brushes. FullText joins the two texts. Render reuses that whole path,
 * so DisplayLayoutResult must run before the cached brushes are read. In design mode a double
 * click shows an editing text box, and a short timer then focuses it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using System.Globalization;
using System.Timers;
using System.Windows.Threading;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardBaseClasses;
using BoardCapsuleManager;

namespace BoardToolbox.Controls
{
    public sealed partial class LabelControl : BoardClickableControl, IImageGenerator, INotMaximizable, IStringSubstitution, ISilverlightControlProvider, IMobileControlProvider
    {
        #region Fields
            /// <summary>
            /// Set on left button down and cleared on mouse enter, mouse leave and after a handled
            /// button up, so a click only fires when press and release happen without the pointer
            /// crossing the control's edge in between.
            /// </summary>
            bool isClicking = false;
            /// <summary>
            /// Built lazily on first access and then cached for the life of the instance; the
            /// window collection below works the same way.
            /// </summary>
            BoardConfigurationControlCollection _ribbonConfigurationControls;
            BoardConfigurationControlCollection _windowConfigurationControls;

            /// <summary>
            /// Caption after substitution parsing; when null or empty, CaptionText falls back to
            /// the raw configured Caption.
            /// </summary>
            string m_captionText;
            /// <summary>
            /// Display text of the layout result, shown after the caption; it is set to empty when
            /// there is no layout or when an image replaces the value.
            /// </summary>
            string _labellayt = null;
            /// <summary>
            /// Brushes left on the control by the last DisplayLayoutResult pass, which Render
            /// copies into the transit button's configuration.
            /// </summary>
            Brush m_colorCodingBackgroundBrush = null;
            Brush m_colorCodingForegroundBrush = null;
        #endregion //Fields

        #region properties

            /// <summary>
            /// Typed view over ConfigurationProperties; the explicit cast throws
            /// InvalidCastException if the stored object is not a
            /// LabelControlConfigurationProperties.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public LabelControlConfigurationProperties LabelConfigurationProperties
            {
                get
                {
                    return (LabelControlConfigurationProperties)ConfigurationProperties;
                }
                set
                {
                    // This calls the overridden setter, which raises "ConfigurationProperties"
                    // before this raises "LabelConfigurationProperties", so one assignment reaches
                    // LabelControl_PropertyChanged twice and reparses the caption twice.
                    ConfigurationProperties = (ControlConfigurationProperties)value;
                    NotifyPropertyChanged("LabelConfigurationProperties");
                }
            }

            /// <summary>
            /// The setter adds a "ConfigurationProperties" notification after the base assignment;
            /// LabelControl_PropertyChanged reacts to it by reparsing the caption.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
            public override ControlConfigurationProperties ConfigurationProperties
            {
                get
                {
                    return base.ConfigurationProperties;
                }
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
                    // Label-specific configurators come first, then the base ones, and then the
                    // generic border configurator is swapped for the label version at the same
                    // position.
                    if (_ribbonConfigurationControls == null)
                    {
                        _ribbonConfigurationControls = new BoardConfigurationControlCollection()
                        {
                            new LabelAppearenceConfiguration(),
                            new LabelAlignConfiguration(),
                            new FontConfiguration()
                        };
                        _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                        AddSpecificBorderConfigurator(_ribbonConfigurationControls);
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
                        _windowConfigurationControls = new BoardConfigurationControlCollection()
                        {
                            new LabelAppearenceConfiguration(),
                            new LabelAlignConfiguration(),
                            new BoardToolbox.ButtonExtendedAppearenceConfiguration(),
                            new FontConfiguration()
                        };
                        _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                        AddSpecificBorderConfigurator(_windowConfigurationControls);
                    }
                    return _windowConfigurationControls;
                }
            }

            /// <summary>
            /// Replaces only the first BorderBrushConfiguration and keeps its index; for example
            /// [Appearance, Align, Border, Font] becomes [Appearance, Align, LabelBorder, Font]. If
            /// no border configurator is present the collection is left unchanged.
            /// </summary>
            static void AddSpecificBorderConfigurator(BoardConfigurationControlCollection controls)
            {
                var border = controls.FirstOrDefault(e => e is BorderBrushConfiguration);
                if (border != null)
                {
                    var index = controls.IndexOf(border);
                    controls.Remove(border);
                    controls.Insert(index, new LabelBorderConfiguration());
                }
            }

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string CaptionText
            {
                get
                {
                    // An empty parsed caption also falls back, so m_captionText "" with Caption
                    // "Sales" yields "Sales".
                    if (!String.IsNullOrEmpty(m_captionText))
                        return m_captionText;
                    return LabelConfigurationProperties.Caption;
                }
                set
                {
                    m_captionText = value;
                    NotifyPropertyChanged("CaptionText");
                    // FullText is derived from CaptionText, so its bindings must be told as well.
                    NotifyPropertyChanged("FullText");
                }
            }

            [DefaultValue(null)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public string LabelLayt
            {
                get
                {
                    return _labellayt;
                }
                set
                {
                    // Only FullText is notified here because LabelLayt has no bindings of its own
                    // that need it.
                    _labellayt = value;
                    NotifyPropertyChanged("FullText");
                }
            }

            public string FullText
            {
                // A single space is added only when both parts are non-empty; for example "Total"
                // and "1,200" give "Total 1,200", an empty caption gives "1,200", and two empty
                // parts give "".
                get
                {
                    StringBuilder bldr = new StringBuilder();
                    if (!String.IsNullOrEmpty(CaptionText))
                        bldr.Append(CaptionText);
                    if (!String.IsNullOrEmpty(CaptionText) && !String.IsNullOrEmpty(LabelLayt))
                        bldr.Append(" ");
                    if (!String.IsNullOrEmpty(LabelLayt))
                        bldr.Append(LabelLayt);

                    return bldr.ToString();
                }
            }
        #endregion //properties

        #region Constructor

            public override BoardClickableControlConfigurationProperties GetConfigurationProperties()
            {
                return LabelConfigurationProperties;
            }

            public LabelControl()
            {
                // The handler at the next step is attached only after this assignment, so the
                // default caption is not parsed here; parsing happens on later configuration
                // changes or on a design-mode switch.
                ConfigurationProperties = new LabelControlConfigurationProperties()
                {
                    Caption = Localize.Me("Label")
                };

                this.PropertyChanged += LabelControl_PropertyChanged;

                InitializeComponent();

                MouseLeftButtonUp += LabelControl_MouseLeftButtonUp;
                MouseLeftButtonDown += LabelControl_MouseLeftButtonDown;
                MouseEnter += LabelControl_MouseEnter;
                MouseLeave += LabelControl_MouseLeave;
            }

            /// <summary>
            /// Double dispatch: the visitor's LabelControl overload is chosen at compile time from
            /// this concrete type.
            /// </summary>
            public override void Accept(IBoardToolboxVisitor visitor)
            {
                visitor.Visit(this);
            }

            void LabelControl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Contains matches both "ConfigurationProperties" and
                // "LabelConfigurationProperties", so replacing the configuration object by either
                // property reparses the caption.
                if (e.PropertyName.Contains("ConfigurationProperties"))
                    this.DisplayParsedString();
            }

            void LabelControl_MouseLeave(object sender, MouseEventArgs e)
            {
                // The hand cursor appears only when an action is configured. Resetting isClicking
                // drops a press that started before the pointer left.
                this.Cursor = LabelConfigurationProperties.IsActionNone ? null : Cursors.Hand;
                isClicking = false;
            }

            void LabelControl_MouseEnter(object sender, MouseEventArgs e)
            {
                this.Cursor = LabelConfigurationProperties.IsActionNone ? null : Cursors.Hand;
                isClicking = false;
            }

            /// <summary>
            /// Fires an action only after a press on this control and only when the current screen
            /// has a default database; otherwise nothing happens. The procedure list is passed as a
            /// Func, so the server is queried only if TryExecuteActionFromLayout invokes it.
            /// </summary>
            void LabelControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                if (isClicking && !string.IsNullOrEmpty(BoardBaseClasses.BoardContext.Current.CurrentScreen.DefaultDatabase))
                {
                    Func<List<string>> getProcedures = () => BoardServerInterface.BoardServerInterface.GetDatabaseProcedures(BoardBaseClasses.BoardContext.Current.CurrentScreen.DefaultDatabase);
                    var action = LayoutUtilities.TryExecuteActionFromLayout(Layout, Result, BoardBaseClasses.BoardContext.Current.CurrentCapsule, BoardBaseClasses.BoardContext.Current.CurrentScreen.DefaultDatabase, getProcedures);
                    // When the action comes from the layout value, a clone carries the overridden
                    // URL, screen and procedure, so the stored configuration is not changed by a
                    // click.
                    if (action.IsActionValueLayout)
                    {
                        //Use the new actionvalue information to change the value of the config properties that willbe passed to the clicked event.
                        LabelControlConfigurationProperties configurationPropertiesCloned = Cloner.Clone(LabelConfigurationProperties);
                        configurationPropertiesCloned.NavigateUrl = action.NavigateUrl;
                        configurationPropertiesCloned.Screen = action.ScreenId;
                        configurationPropertiesCloned.CoreProcedure = action.CoreProcedure;
                        Clicked(configurationPropertiesCloned);
                    }
                    else
                    {
                        Clicked(LabelConfigurationProperties);
                    }
                    isClicking = false;
                }
            }

            void LabelControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                isClicking = true;
            }

            protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                // Of the configuration's own property changes, only Caption triggers reparsing
                // here; other changes are left to the base class and bindings.
                if (e.PropertyName == "Caption")
                    DisplayParsedString();
            }

            /// <summary>
            /// Parses substitution tokens against the owner screen object when that screen still
            /// exists; otherwise it clears the parsed text so CaptionText shows the raw Caption.
            /// Any exception is swallowed, which leaves the previous CaptionText in place.
            /// </summary>
            public void DisplayParsedString()
            {
                try
                {
                    if(BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                    {
                        CaptionText = BoardClientUtils.ParseSubtitutionString(LabelConfigurationProperties.Caption, OwnerScreenObj);
                    }
                    else
                    {
                        CaptionText = null;
                        NotifyPropertyChanged("CaptionText");
                    }
                }
                catch { }
            }

            /// <summary>
            /// Used while rendering for other clients with an explicit screen and filters. It has
            /// no try/catch, so parse failures propagate to Render.
            /// </summary>
            public void DisplayParsedString(Screen scr, ClientFilters selects, ServerFilters serverFilters)
            {
                CaptionText = BoardClientUtils.ParseSubtitutionString(LabelConfigurationProperties.Caption, scr, selects, serverFilters);
            }
            /// <summary>
            /// Without a layout only the value text is cleared, and backgrounds and cached brushes
            /// stay as they were. With a null Result the value text is updated and nothing else
            /// runs.
            /// </summary>
            protected override void DisplayLayoutResult()
            {
                if (Layout == null)
                {
                    LabelLayt = String.Empty;
                    return;
                }

                base.DisplayLayoutResult();

                LabelLayt = LayoutUtilities.GetValueToDisplay(Layout, Result);
                if (Result == null)
                    return;//there are no more results

                ColorCoding colorCoding = GetColorCoding();
                bool imageChanged = false;
                // With color coding, the background comes from the coding if it has one; otherwise
                // it is an image for image-from-values algorithms, or else transparent. The
                // foreground comes from the coding, or else from the configured Foreground.
                if (colorCoding != null)
                {
                    if (colorCoding.BackColor != null)
                        BackgroundBrd.Background = colorCoding.BackColor;
                    else
                    {
                        // Layout must be a ValueControlLayout at this point; the explicit cast
                        // throws InvalidCastException otherwise.
                        var atype = ((ValueControlLayout)Layout).ValueCube as AlgorithmBlock;
                        if (atype != null && atype.AlgorithmType == (int)AlgorithmType.ImageFromValues)
                        {
                            // The converter receives the display value and the layout's database
                            // name; a result that is not a BitmapImage becomes null and leaves the
                            // transparent fallback in effect.
                            var img = _converter.Convert(new object[] { LabelLayt, Layout.CoreLayout.DatabaseName }, null, null, Thread.CurrentThread.CurrentCulture) as BitmapImage;
                            if (img != null)
                            {
                                ImageBrush brush = new ImageBrush();
                                brush.Stretch = Stretch.Uniform;
                                brush.ImageSource = img;
                                BackgroundBrd.Background = brush;
                                // Clearing the value text means FullText shows only the caption
                                // over the image.
                                LabelLayt = String.Empty;
                                imageChanged = true;
                            }
                        }
                        if (!imageChanged)
                        {
                            BackgroundBrd.Background = Brushes.Transparent;
                        }
                    }
                    if (colorCoding.TextColor != null)
                    {
                        _label.Foreground = colorCoding.TextColor;
                    }
                    else
                    {
                        try
                        {
                            // The value is read by reflection. If there is no Foreground property,
                            // GetProperty returns null and GetValue throws; that, or a failed
                            // cast, is caught and the text becomes transparent.
                            var foreground = (Brush)ConfigurationProperties.GetType().GetProperty("Foreground").GetValue(ConfigurationProperties, null);
                            _label.Foreground = foreground;
                        }
                        catch
                        {
                            _label.Foreground = Brushes.Transparent;
                        }
                    }
                }
                else
                {
                    // Same image logic as the color-coded branch, but the foreground is not set
                    // locally here.
                    var atype = ((ValueControlLayout)Layout).ValueCube as AlgorithmBlock;
                    if (atype != null && atype.AlgorithmType == (int)AlgorithmType.ImageFromValues)
                    {
                        var img = _converter.Convert(new object[] { LabelLayt, Layout.CoreLayout.DatabaseName }, null, null, Thread.CurrentThread.CurrentCulture) as BitmapImage;
                        if (img != null)
                        {
                            ImageBrush brush = new ImageBrush();
                            brush.Stretch = Stretch.Uniform;
                            brush.ImageSource = img;
                            BackgroundBrd.Background = brush;
                            LabelLayt = String.Empty;
                            imageChanged = true;
                        }
                    }
                    // A path-only binding resolves against _label's DataContext and replaces any
                    // local Foreground left by an earlier color-coded pass.
                    Binding binding = new Binding("Foreground");
                    _label.SetBinding(TextBlock.ForegroundProperty, binding);

                    if (!imageChanged)
                    {
                        BackgroundBrd.Background = Brushes.Transparent;
                    }
                }

                // Cached after every branch that reaches this point, so Render always reads the
                // brushes of the latest result.
                m_colorCodingBackgroundBrush = BackgroundBrd.Background;
                m_colorCodingForegroundBrush = _label.Foreground;

                NotifyPropertyChanged("CaptionText");
            }

            public override void Dispose()
            {
                // Both backgrounds are cleared first, which drops any image brush set by
                // DisplayLayoutResult. After base disposal, every handler attached in the
                // constructor is detached.
                this.MainBrd.Background = null;
                this.BackgroundBrd.Background = null;
                base.Dispose();

                this.PropertyChanged -= LabelControl_PropertyChanged;
                MouseLeftButtonUp -= LabelControl_MouseLeftButtonUp;
                MouseLeftButtonDown -= LabelControl_MouseLeftButtonDown;
                MouseEnter -= LabelControl_MouseEnter;
                MouseLeave -= LabelControl_MouseLeave;
            }

            public override string ToString()
            {
                // Prefers the layout title, then the caption, then a localized "Empty". The
                // caption is cut to 20 characters before line breaks become spaces; for example
                // "Quarterly revenue overview" becomes "Quarterly revenue ov".
                string myNameType = " - " + base.ToString();
                if (Layout != null && !string.IsNullOrEmpty(Layout.CoreLayout.Title))
                {
                    return (Layout.CoreLayout.Title + " - " + myNameType);
                }
                if (!string.IsNullOrEmpty(LabelConfigurationProperties.Caption))
                {
                    string name = LabelConfigurationProperties.Caption;
                    name = name.Substring(0, name.Length >= 20 ? 20 : name.Length);
                    name = name.Replace('\r', ' ').Replace('\n', ' ').Trim();
                    return (name) + myNameType;
                }
                return (Localize.Me("Empty")) + myNameType;
            }
            public override string GetObjectFriendlyName
            {
                get
                {
                    return Localize.Me("Label");
                }
            }

        #endregion //Constructor

        #region Printing

            /// <summary>
            /// Temporarily changes the background so the snapshot is visible on paper. White text
            /// on white or transparent becomes gray, and a transparent background with other text
            /// becomes white. A white background with non-white text or any other solid color is
            /// left alone, and backupBackground is nulled so nothing is restored. Brushes are
            /// compared by their string form, so any solid brush of the same color matches.
            /// </summary>
            public ImageSource GenerateImage(double dpix, double dpiy)
            {
                Brush backupBackground = null;
                try
                {
                    backupBackground = LabelConfigurationProperties.Background;
                    if (backupBackground is SolidColorBrush)
                    {
                        if (backupBackground.ToString() == Brushes.Transparent.ToString() || backupBackground.ToString() == Brushes.White.ToString())
                        {
                            if (LabelConfigurationProperties.Foreground.ToString() == Brushes.White.ToString())
                            {
                                ConfigurationProperties.Background = Brushes.Gray;
                                // UpdateLayout forces the new background to render before the
                                // bitmap is taken.
                                this.UpdateLayout();
                            }
                            else
                                if (backupBackground.ToString() == Brushes.Transparent.ToString())
                                {
                                    ConfigurationProperties.Background = Brushes.White;
                                    this.UpdateLayout();
                                }
                                else
                                    backupBackground = null;
                        }
                        else
                            if (backupBackground.ToString() == Brushes.Transparent.ToString())
                            {
                                ConfigurationProperties.Background = Brushes.White;
                                this.UpdateLayout();
                            }
                            else
                                backupBackground = null;
                    }

                    // Each dimension uses the larger of the actual size and the set size, so a
                    // control not yet measured can still produce an image of its configured size.
                    return this.GetBitmapImageSnapshot(Math.Max((int)this.ActualWidth, (int)this.Width), Math.Max((int)this.ActualHeight, (int)this.Height), false, true, dpix, dpiy);
                }
                finally
                {
                    // Restores the original brush even if the snapshot throws; for a non-solid
                    // brush backupBackground was never nulled, so the same brush is written back.
                    if (backupBackground != null)
                    {
                        ((IBoardConfigurableControl)this).ConfigurationProperties.Background = backupBackground;
                    }
                }
            }

            /// <summary>
            /// The configured background goes to MainBrd, a separate border from BackgroundBrd that
            /// DisplayLayoutResult paints, so color coding does not overwrite it.
            /// </summary>
            protected override void SetMainBackground(System.Windows.Media.Brush background)
            {
                MainBrd.Background = background;
            }

        #endregion //Printing

        /// <summary>
        /// Whether the in-place editor is shown; it changes only in design mode and raises a change
        /// notification so bindings update.
        /// </summary>
        private bool _ShowEditingTextBox = false;
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowEditingTextBox
        {
            get
            {
                return _ShowEditingTextBox;
            }
            set
            {
                _ShowEditingTextBox = value;
                NotifyPropertyChanged("ShowEditingTextBox");
            }
        }
        /// <summary>
        /// Outside design mode keys are ignored. Return and Escape both just hide the editor.
        /// </summary>
        private void This_KeyUp(object sender, KeyEventArgs e)
        {
            if (!BoardContext.Current.IsDesignMode)
                return;

            if (ShowEditingTextBox)
            {
                if (e.Key == Key.Return || e.Key == Key.Escape)
                {
                    ShowEditingTextBox = false;
                }
            }
        }
        /// <summary>
        /// Opens the editor on a double click in design mode. Focusing is deferred: a single-fire
        /// 50 ms System.Timers.Timer elapses on a thread-pool thread, and Timer_Elapsed marshals
        /// back to the UI thread.
        /// </summary>
        private void This_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!BoardContext.Current.IsDesignMode)
                return;

            if (!ShowEditingTextBox)
            {
                uiDispatcher = this.Dispatcher;
                ShowEditingTextBox = true;
                
                timer = new System.Timers.Timer(50);
                timer.Elapsed += Timer_Elapsed;
                timer.AutoReset = false;
                timer.Start();
            }
        }
        System.Timers.Timer timer;
        Dispatcher uiDispatcher;
        /// <summary>
        /// Invoke blocks until ActivateTextBox has run on the UI thread; the handler is then
        /// detached and the field cleared, so the next double click creates a fresh timer.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(ActivateTextBox));
            timer.Elapsed -= Timer_Elapsed;
            timer = null;
        }
        /// <summary>
        /// Selecting all makes the first keystroke replace the existing text.
        /// </summary>
        private void ActivateTextBox()
        {
            EditTextBox.Focus();
            EditTextBox.SelectAll();
        }
        /// <summary>
        /// Leaving the editor hides it in the same way Return or Escape does.
        /// </summary>
        private void EditTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ShowEditingTextBox = false;
        }

        /// <summary>
        /// Returns the raw configured caption, not the substituted CaptionText.
        /// </summary>
        public override string GetCaption()
        {
            return LabelConfigurationProperties.Caption;
        }

        /// <summary>
        /// The label's caption comes first, followed by whatever strings the base class
        /// contributes.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            var list = new List<string> { LabelConfigurationProperties.Caption };
            list.AddRange(base.GetStringsForTranslation());
            return list;
        }

        /// <summary>
        /// Reparses after the base class switches mode, because the owner screen may only resolve
        /// in one of the modes.
        /// </summary>
        public override void DesignModeChanged(bool isdesignmode)
        {
            base.DesignModeChanged(isdesignmode);
            DisplayParsedString();
        }

        #region ISilverlightControlProvider

        /// <summary>
        /// Delegates to Render with the target list and master object id.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid,
            Screen screen)
        {
            return Render(targetList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, screen);
        }

        #endregion

        #region IMobileControlProvider

        /// <summary>
        /// Uses the same Render path with no target list and an empty master id, then wraps the
        /// resulting button for mobile.
        /// </summary>
        public BoardMobileControl RenderMobileControl(
            ClientFilters clientFilters, 
            ServerFilters serverFilters, 
            BoardLayoutDirectProxyResult layoutResults, 
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, 
            BoardSharedStructures.Screen scr, 
            string imageFolderPath,
            string remoteImageFolderPath,
            bool forceColors)
        {
            var transitButton = Render(null, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, Guid.Empty, scr);
            return new BoardMobileLabelControl(transitButton);
        }

        #endregion

        #region IMobileImageProvider

        /// <summary>
        /// This control supplies no iOS image; callers get null.
        /// </summary>
        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Order matters: the base runs the layout, then DisplayLayoutResult refreshes the cached
        /// brushes before they are copied. The caption is parsed last so that FullText holds both
        /// the substituted caption and the value text.
        /// </summary>
        TransitButton Render(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid,
            Screen screen)
        {
            TransitButton transitButton = new TransitButton(this, masterObjectGuid);

            base.ExecuteLayoutAndAddSilverlightControl(transitButton, targetList, layoutResults, ExecuteLayoutCallback);

            if (Layout != null && LayoutUtilities.IsExecutable(Layout))
            {
                DisplayLayoutResult();

                // Only pass the *label* configuration. Do NOT pass the layout.
                var clone = Cloner.XamlClone<LabelControlConfigurationProperties>(LabelConfigurationProperties);

                // The color-coded background is copied only when one exists and it is not
                // transparent; otherwise the clone keeps its configured background. The foreground
                // is always copied, even when it is null.
                if (m_colorCodingBackgroundBrush != null && !m_colorCodingBackgroundBrush.Equals(Brushes.Transparent))
                {
                    clone.Background = m_colorCodingBackgroundBrush;
                }
                clone.Foreground = m_colorCodingForegroundBrush;

                transitButton.ButtonConfigurationProperties = new TransitButtonConfigurationProperties(clone)
                {
                    ID = ID,
                    IsMaster = IsMasterLayout,
                    GotoScreenGuid = LabelConfigurationProperties.Screen
                };

                // For image-from-values layouts, the raw result value is looked up as a media file
                // name in the current capsule. A match sets the image id and clears the path; no
                // match leaves both as the clone had them.
                var atype = ((ValueControlLayout)Layout).ValueCube as AlgorithmBlock;
                if (atype != null && atype.AlgorithmType == (int) AlgorithmType.ImageFromValues)
                {
                    // We need the raw value, not the display value.
                    var resultValue = LayoutUtilities.GetValueFromResult(Result, Layout);

                    var imgId = MediaMetaDataManager.FindGuidFromFileName(BoardContext.Current.CurrentCapsule, resultValue);
                    if (imgId != Guid.Empty)
                    {
                        transitButton.ButtonConfigurationProperties.BackgroundImageId = imgId;
                        transitButton.ButtonConfigurationProperties.BackgroundImagePath = string.Empty;
                    }
                }

                ButtonControl.SetLayoutOptions(this, transitButton, Result);
            }

            DisplayParsedString(screen, clientFilters, serverFilters);
            transitButton.ButtonConfigurationProperties.OriginalCaption = LabelConfigurationProperties.Caption;
            // OriginalCaption keeps the unparsed text and Caption gets the combined display text,
            // for example "Total 1,200".
            transitButton.ButtonConfigurationProperties.Caption = this.FullText;
            transitButton.ButtonConfigurationProperties.IsEnabled = this.IsEnabled;

            return transitButton;
        }

    }

    #region Converters
        /// <summary>
        /// An empty string gives an Auto column and any other value, including null or a
        /// non-string, gives 1*; for example "" gives Auto and "12" gives Star.
        /// </summary>
        public class BoardValueWidthConverter : BaseConverter<BoardValueWidthConverter>, IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if(value is string &&
                   string.IsNullOrEmpty((string)value))
                    return new GridLength(1.0, GridUnitType.Auto);
                return new GridLength(1.0, GridUnitType.Star);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // One-way only; any attempt to bind back throws.
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Visible only when the first two values are both the boolean true; null, non-boolean or
        /// false values, or an empty array, give Hidden, which keeps the element's layout space
        /// reserved.
        /// </summary>
        public class EditingTextBoxVisibilityConverter : BaseConverter<EditingTextBoxVisibilityConverter>, IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if(values == null || values.Length == 0)
                    return Visibility.Hidden;
                if (values[0] == null || !(values[0] is bool) ||
                    values[1] == null || !(values[1] is bool))
                    return Visibility.Hidden;

                if ((bool)values[0] && (bool)values[1])
                    return Visibility.Visible;

                return Visibility.Hidden;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    #endregion


}
