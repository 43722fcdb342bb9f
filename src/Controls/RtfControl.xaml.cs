/*
 * A board value control that holds an editable BoardRichTextBox and a second rich text box used
 * for display. The authored content lives in OriginalDoc, while ParsedDoc hands out a XAML clone
 * of it with substitution strings resolved for the owner screen. Layout results replace
 * OriginalDoc, either from a BLOB file or from a plain string value. Leaving design mode, pasting
 * and new layout data raise change notifications for ParsedDoc so that bound views re-read it.
 * AddSilverlightControl builds a filter-substituted clone, switches to the display box, and saves
 * a bitmap snapshot for a transit image control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for RtfControl.xaml
    /// </summary>
    public partial class RtfControl : BoardValueControl, IRtfControl, IWeakEventListener, IStringSubstitution, ISilverlightControlProvider, IMobileControlProvider
    {
        /// <summary>
        /// Built lazily on first access to RibbonConfigurationControls and then reused.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        /// <summary>
        /// Initialised to an empty FlowDocument in the constructor and set to null in Dispose.
        /// Document, ParsedDoc, ToString and the translation methods all read it.
        /// </summary>
        private FlowDocument m_originalDoc;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RtfConfigurationProperties RtfConfigurationProperties
        {
            get
            {
                // The cast holds because the constructor assigns an RtfConfigurationProperties.
                // Any other type assigned through ConfigurationProperties would make this getter
                // throw.
                return (RtfConfigurationProperties)ConfigurationProperties;
            }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("RtfConfigurationProperties");
            }
        }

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
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get 
            {
                // The collection is assembled once, with RtfFontConfiguration first and the base
                // class controls after it. Later changes in the base collection are not picked up.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new RtfFontConfiguration());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FlowDocument OriginalDoc
        {
            get
            {
                return m_originalDoc;
            }
            set
            {
                // ParsedDoc is derived from OriginalDoc, so both notifications are raised.
                m_originalDoc = value;
                NotifyPropertyChanged("ParsedDoc");
                NotifyPropertyChanged("OriginalDoc");
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                // The window and the ribbon share the same collection instance.
                return RibbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextSelection RtfTextSelected
        {
            get { return Editor.Selection; }
        }

        public RichTextBox RichTextBox
        {
            get { return Editor; }
        }
        
                #region Document
                [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
                public FlowDocument Document
                {
                    get { return Editor.Document; }
                    set 
                    {
                        // The setter only takes effect while OriginalDoc has no blocks, so it can
                        // fill an empty control but never overwrite content. The getter reads
                        // Editor.Document, not OriginalDoc.
                        if (OriginalDoc.Blocks.Count == 0) OriginalDoc = value; 
                    }
                }
                #endregion
        
                /// <summary>
                /// A document prepared by AddSilverlightControl takes precedence. Otherwise
                /// OriginalDoc is XAML-cloned so that substitution never alters the authored text.
                /// The result is null when there is no current capsule or the clone is null. Each
                /// Run found by ParseBlocks has its text rewritten against the owner screen,
                /// provided that screen exists.
                /// </summary>
                public FlowDocument ParsedDoc
                {
                    get
                    {
                        if (_silverlightDocument != null)
                        {
                            return _silverlightDocument;
                        }
                        var originalDoc = Cloner.XamlClone(OriginalDoc);
                        if (BoardContext.Current.CurrentCapsule == null || originalDoc == null)
                        {
                            return null;
                        }
                        var rtfElements = new List<Run>();
                        FlowDocumentUtils.ParseBlocks(rtfElements, originalDoc.Blocks);
                        foreach (var elem in rtfElements)
                        {

                            // The screen check does not depend on the element. When the screen is
                            // missing, the clone is returned without any substitution.
                            if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                            {
                                elem.Text = elem.Text.ParseSubtitutionString(OwnerScreenObj);
                            }
                        }
                        return originalDoc;
                    }
                }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardRichTextBox Editor
        {
            get { return EditableRichTextBox; }
        }

        public RtfControl()
        {        
            // OriginalDoc is created before anything else can read it, for example the Document
            // setter checking Blocks.Count.
            m_originalDoc = new FlowDocument();
            ConfigurationProperties = new RtfConfigurationProperties();
            InitializeComponent();
            Loaded += RtfControl_Loaded;

            // The combo box holds each system font family's Source name, which
            // FontsComboBox_SelectionChanged applies to the editor selection.
            foreach (FontFamily item in Fonts.SystemFontFamilies)
            {
                FontsComboBox.Items.Add(item.Source);
            }

            // This handler on the shared context is removed in Dispose. Without that, the context
            // would keep the control reachable.
            BoardContext.Current.PropertyChanged += Current_PropertyChanged;
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void OnPaste()
        {
            base.OnPaste();
            // Bound views re-read the substituted document after a paste.
            NotifyPropertyChanged("ParsedDoc");
        }

        public void DisplayParsedString()
        {
            // In design mode the editor shows the raw document, so no refresh is raised there.
            if (!BoardContext.Current.IsDesignMode)
            {
                NotifyPropertyChanged("ParsedDoc");
            }
        }

        private void Current_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Fires only on the switch out of design mode, so the display shows substituted text.
            if (e.PropertyName == "IsDesignMode" && !BoardContext.Current.IsDesignMode)
            {
                NotifyPropertyChanged("ParsedDoc");
            }
        }

        private void FontsComboBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // SelectedValue is a font family Source string, applied as the FontFamily of the
            // current editor selection.
            Editor.Selection.ApplyPropertyValue(FontFamilyProperty, FontsComboBox.SelectedValue);
        }

        public override bool ShouldSerializeContent()
        {
            return false;
        }

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            // When the serializer asks about Content, ManageRTFImages runs over OriginalDoc's
            // blocks as a side effect, and Content itself is excluded. The document is persisted
            // through OriginalDoc, which is marked for content serialization.
            if (dp.Name == "Content")
            {
                FlowDocumentUtils.ManageRTFImages(OriginalDoc.Blocks);
                return false;
            }

            if (dp.Name == "Style")
            {
                return false;
            }

            if (dp.Name == "Resources")
            {
                return false;
            }

            if (dp.Name == "ContextMenu")
            {
                return false;
            }

            if (dp.Name == "ContentTemplate")
            {
                return false;
            }

            if (dp.Name == "IsReadOnly")
            {
                return false;
            }

            if (dp.Name == "DataTemplate")
            {
                return false;
            }

            if (dp.Name == "Template")
            {
                return false;
            }



            // All other properties follow the base class rules.
            return base.ShouldSerializeProperty(dp);
        }

        public override void SetControlForMaximization()
        {
            // Switches to the read-only presentation: the toolbar is hidden, the display box shows
            // ParsedDoc and the editor is collapsed.
            base.SetControlForMaximization();
            EditToolBar.Visibility = Visibility.Collapsed;
            ShowinfEditableRichTextBox.Visibility = Visibility.Visible;
            ShowinfEditableRichTextBox.Document = ParsedDoc;
            EditableRichTextBox.Visibility = Visibility.Collapsed;


            // The display box width tracks the ActualWidth of the nearest Grid ancestor
            // (AncestorLevel 1), so it resizes with its container.
            var bind = new Binding("ActualWidth")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(Grid), 1)
            };
            ShowinfEditableRichTextBox.SetBinding(WidthProperty, bind);


        }

        public override void Dispose()
        {
            // The handler is detached before the document references are dropped.
            BoardContext.Current.PropertyChanged -= Current_PropertyChanged;
            Content = null;
            m_originalDoc = null;
            base.Dispose();
        }

        #region Weak Event handling
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return (base.ReceiveWeakEvent(managerType, sender, e));
        }

        private void RtfControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so this setup runs only on the first Loaded event.
            Loaded -= RtfControl_Loaded;
            if (Editor.ContextMenu == null)
            {
                Editor.ContextMenu = new ContextMenu();
            }
        }

        #endregion
        /// <summary>
        /// The preview text comes from Editor.Document. Text other than exactly "\r\n" is cut to 20
        /// characters, has CR and LF turned into spaces and is trimmed. For example, "Sales
        /// report\r\nQ1 totals" becomes "Sales report  Q1 tot - " followed by the base string. Any
        /// exception yields an empty string.
        /// </summary>
        public override string ToString()
        {
            try
            {
                TextRange tr = new TextRange(Document.ContentStart, Document.ContentEnd);
                string temp = tr.Text;
                string selfName = " - " + base.ToString();
                if (temp != "\r\n")
                {
                    temp = temp.Substring(0, temp.Length >= 20 ? 20 : temp.Length);
                    temp = temp.Replace('\r', ' ').Replace('\n', ' ').Trim();
                    return temp + selfName;
                }

                // Text that is exactly "\r\n" is shown as the localized "Empty" plus the base
                // name.
                return Localize.Me("Empty") +selfName;
            }
            catch
            {
                return "";
            }
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("DynaWrite"); }
        }

        protected override void SetMainBackground(Brush background)
        {
            BackgroundGrid.Background = background;
        }

        /// <summary>
        /// Reads the Runs of OriginalDoc itself, not a clone, so the texts are unsubstituted. When
        /// the owner screen does not exist, the list stays empty.
        /// </summary>
        public override List<string> GetStringsForTranslation()
        {
            List<string> translateStrings = new List<string>();

            FlowDocument originalDoc = OriginalDoc;
            var rtfElements = new List<Run>();
            FlowDocumentUtils.ParseBlocks(rtfElements, originalDoc.Blocks);
            foreach (var elem in rtfElements)
            {
                if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                {
                    translateStrings.Add(elem.Text);
                }
            }
            return translateStrings;
        }

        protected override void DisplayLayoutResult()
        {
            if (Layout == null)
            {
                // With no layout, SetRtf with an empty string gives the editor a new empty
                // FlowDocument.
                Editor.SetRtf(string.Empty);
                return;
            }
            base.DisplayLayoutResult();
            var layout = (ValueControlLayout)Layout;
            Guid cubeId = LayoutUtilities.GetCubeId(layout, ValueToDisplayEnum.LayoutValue);

            object obj = LayoutUtilities.GetCubeValue(layout, Result, cubeId);
            if (obj is List<BLOBType>)
            {
                // Only the first BLOB in the list is used. Its file is fetched from the layout's
                // database and converted into a FlowDocument, and assigning OriginalDoc raises the
                // ParsedDoc notification.
                BLOBType blobType = ((List<BLOBType>)obj)[0];
                using (var memoryStream = BoardServerInterface.BoardServerInterface.GetBLOBFile(Layout.CoreLayout.DatabaseName, blobType))
                {
                   OriginalDoc = BoardClientUtils.FromMemoryStreamToFlowDocString(memoryStream);
                }
            }
            else
            {
                // A non-BLOB value is formatted as a string and wrapped in a single paragraph
                // holding a single run.
                OriginalDoc =
                    new FlowDocument(
                        new Paragraph(
                            new Run(LayoutUtilities.GetStringValue(obj, layout, cubeId))));
            }
        }

        public override Layout GetDefaultLayout()
        {

            // The layout uses the owner screen's default database, or null when there is no owner
            // screen.
            return new DynaWriteControlLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }

        private void ShowinfEditableRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Once set by AddSilverlightControl, ParsedDoc returns this document in preference to
        /// re-parsing OriginalDoc.
        /// </summary>
        private FlowDocument _silverlightDocument;

        public TransitToolboxControl AddSilverlightControl(
            List<TransitToolboxControl> targetList,
            ClientFilters clientFilters,
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {

            // The transit control is created and the layout runs through the callback before the
            // document is prepared and the image is rendered.
            var tc = new TransitScrollableImageControl(this, masterObjectGuid);
            ExecuteLayoutAndAddSilverlightControl(tc, targetList, layoutResults,
                                                    ExecuteLayoutCallback);



            _silverlightDocument = Cloner.XamlClone(OriginalDoc);

            var rtfElements = new List<Run>();
            FlowDocumentUtils.ParseBlocks(rtfElements, _silverlightDocument.Blocks);
            foreach (var elem in rtfElements)
            {
                // Unlike ParsedDoc, substitution here uses the given screen along with the client
                // and server filters, and it does not check whether the screen exists.
                elem.Text = elem.Text.ParseSubtitutionString(screen, clientFilters, serverFilters);
            }
            // Anything bound to ParsedDoc now receives the filter-substituted clone.
            NotifyPropertyChanged("ParsedDoc");




            DeactivateDropShadow();
            PrepareForPrinting();
            EditToolBar.Visibility = Visibility.Collapsed;

            // To ensure proper rendering we must... 
            // ...set rotation to zero
            double originalRotation = GetActiveRotation();
            ActivateRotation(0);

            #region Build Image and Generate image path and target sizds

            // The transit control gets the size as set, before any fallback. The original Height
            // is kept so it can be restored after rendering.
            tc.Width = Width;
            tc.Height = Height;
            double originalHeight = Height;
            // When the size is unset or not positive, measuring with infinite space lets the
            // control report a natural size. Each dimension then takes the larger of its actual
            // and desired value.
            if (Double.IsNaN(Width)
                || Double.IsNaN(Height)
                || Width <= 0
                || Height <= 0)
            {
                Measure(new System.Windows.Size(System.Double.PositiveInfinity, System.Double.PositiveInfinity));
                Width = System.Math.Max(ActualWidth, DesiredSize.Width);
                Height = System.Math.Max(ActualHeight, DesiredSize.Height);
            }

            // before creating the image renderer we must... 
            // ...call the Measure() method
            Measure(new System.Windows.Size(System.Double.PositiveInfinity,
                                            System.Double.PositiveInfinity));


            // The desired size is truncated to whole pixels for the image and the Arrange
            // rectangle.
            int width = (int)DesiredSize.Width;
            int height = (int)DesiredSize.Height;

            // before creating the image renderer we must... 
            // ...call the Arrange() method
            Arrange(new System.Windows.Rect(0, 0, width, height));
            UpdateLayout();


            // The image is as tall as the larger of the scroll extent plus 2 and the measured
            // height, so all the text is captured. For example, an extent of 350.6 gives 352,
            // which beats a height of 200.
            tc.ImageHeight = (int)ShowinfEditableRichTextBox.ExtentHeight + 2 > height ? (int)ShowinfEditableRichTextBox.ExtentHeight + 2 : height;
            tc.ImageWidht = width;
           
            ShowinfEditableRichTextBox.Visibility = Visibility.Visible;
            EditableRichTextBox.Visibility = Visibility.Collapsed;

            // We must find out if we need to subtract the ScrollBar width out
            var scrollviewer = BoardClientUtils.FindControl(
                ShowinfEditableRichTextBox, typeof(ScrollViewer)).FirstOrDefault() as ScrollViewer;
                           
            if (scrollviewer != null && scrollviewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                // Removes room for a visible vertical scrollbar. For example, a width of 300
                // becomes 282.
                tc.ImageWidht -= 18;
            }

            // The snapshot is taken from a XAML clone laid out at the image size, so the live
            // display box keeps its own layout.
            BoardRichTextBox rtb = Cloner.XamlClone(ShowinfEditableRichTextBox);

            rtb.Width = tc.ImageWidht;
            rtb.Measure(new System.Windows.Size(tc.ImageWidht, tc.ImageHeight));
            rtb.Arrange(new System.Windows.Rect(0, 0, tc.ImageWidht, tc.ImageHeight));
            rtb.UpdateLayout();

            
            // The bitmap file path is derived from the transit control's ImageID.
            Utils.SaveBitmapImageSnapshot(rtb, tc.ImageWidht, tc.ImageHeight, 
                                          SilverlightUtils.GetSilverlightImagePath(tc.ImageID));
            #endregion

            // We must ensure the ultimate controls rotation setting
            ActivateRotation(originalRotation);
            Height = originalHeight;
            return tc;
        }

        public BoardMobileControl RenderMobileControl(
            ClientFilters clientFilters, 
            ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults,
            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Screen scr, string ImageFolderPath, string remoteImageFolderPath, bool forceColors)
        {
            // Wraps whatever ParsedDoc returns: the prepared Silverlight document if one exists, a
            // freshly substituted clone, or null.
            return new BoardMobileRtf(ParsedDoc);
        }

        public TransitImageControl RenderImageForiOS(BoardLayoutDirectProxyResult layoutResults)
        {
            return null;
        }

    }
}
