/*
 * Loads a named set of theme presets from an XML resource embedded in the assembly and lists them
 * for the user to pick, either as a preview gallery or as a combo box. The objectname and preview
 * values are stored by the constructor and read once in OnInitialized. OnInitialized passes
 * objectname to LoadStyles, which turns the XAML in the resource into an ArrayList. When a preset
 * is chosen, the theme command copies its settings onto every selected object that supports
 * themes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using BoardSharedStructures;
using BoardUtilities;

using BoardUtilities.Globalization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
namespace BoardToolbox.Controls
{
    public partial class BoardTheme
    {
        /// <summary>
        /// Picks which embedded theme file LoadStyles opens, as the middle part of the resource
        /// name.
        /// </summary>
        private string m_objectname = null;
        /// <summary>
        /// True shows the preview gallery, false shows the combo box.
        /// </summary>
        private bool m_preview = false;
        public BoardTheme(string objectname, bool preview)
        {
            // OnInitialized reads both fields, so they are assigned before InitializeComponent
            // loads the markup.
            this.m_objectname = objectname;
            this.m_preview = preview;
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Only one of the two panels is visible at a time, and only that panel's list control
            // receives the loaded styles.
            if (m_preview)
            {
                this.previewPanel.Visibility = Visibility.Visible;
                this.comboPanel.Visibility = Visibility.Collapsed;
                themePreviewGallery.CategorizedItemsSource = LoadStyles(this.m_objectname);
            }
            else
            {
                this.comboPanel.Visibility = Visibility.Visible;
                this.previewPanel.Visibility = Visibility.Collapsed;
                themePreviewCombo.ItemsSource = LoadStyles(this.m_objectname);
            }
        }

        public void ThemeSelectorCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ManageStyleAndThemeCommandExecute(e, typeof(IsStyleSettingAttribute));
        }

        public void ThemeSelectorCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when exactly one object is referenced, so a null or multi-object
            // selection disables theming.
            e.CanExecute = this.ReferenceObjs != null && this.ReferenceObjs.Count() == 1;
            e.Handled = true;
        }

        

        private void ManageStyleAndThemeCommandExecute(ExecutedRoutedEventArgs e, Type attrToCheck)
        {
            if(this.ReferenceObjs == null)
                return;

            

           // Each item of the IBoardToolboxControlWithTheme type must also be a
           // BoardToolboxControl, or the foreach cast throws InvalidCastException. The command
           // parameter must be a ValueCommandParameter<object> wrapping a StylePreview, and the
           // same ConfigurationSettings are applied to every item.
           foreach (BoardToolboxControl comp in ReferenceObjs.OfType<IBoardToolboxControlWithTheme>())
                        comp.ApplyStyleSettings(((StylePreview)(((ValueCommandParameter<System.Object>)e.Parameter).Value)).ConfigurationSettings);
            
        }

        private ArrayList LoadStyles(string name)
        {
            try
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                // For example, name "Chart" gives the resource
                // "BoardToolbox.data.BoardThemes.Chart.xml".
                string nameOfCompiledStylesFile = "BoardToolbox.data.BoardThemes." + name + ".xml";
                Stream srcstyledict = asm.GetManifestResourceStream(nameOfCompiledStylesFile);
                if (srcstyledict == null)
                {
                    throw new Exception(string.Format(Localize.Me("Embedded resource '{0}' not found."), nameOfCompiledStylesFile));
                }

                // The XAML root must be an ArrayList. A parse error or a wrong root type throws,
                // and the catch below wraps it.
                ArrayList styles = (ArrayList)(System.Windows.Markup.XamlReader.Load(srcstyledict));
                return styles;
            }
            catch (Exception ex)
            {
                // Wraps every failure, including the missing-resource exception above, in a
                // BoardClientException and keeps the cause as the inner exception.
                throw new BoardClientException((Localize.Me("Cannot load Themes for this control")),ex);
            }
        }
    }
}
