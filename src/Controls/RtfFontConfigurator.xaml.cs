/*
 * Connects ribbon commands to the rich text of the single control this configuration panel refers
 * to. After the component is built, one CommandBinding is registered per command. Every CanExecute
 * handler enables its command only when ReferenceObjs holds exactly one item, and every Execute
 * handler casts ReferenceObjs[0] to IRtfControl. Standard editing commands are re-issued against
 * that control's RichTextBox, while font family, font size, foreground and highlight are read from
 * and written to its selected text range. The foreground and highlight brushes applied most
 * recently are kept in fields so that the "last" commands can reapply them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class RtfFontConfiguration : BoardRibbonConfigurationControl
    {
        public RtfFontConfiguration()
        {
            InitializeComponent();
            InitializeCommandBindings();
        }

        /// <summary>
        /// Brush last applied by a foreground command on this instance; it is null until one runs,
        /// and until then ApplyLastForeground does nothing.
        /// </summary>
        Brush _lastForegroundBrush = null;
        /// <summary>
        /// Brush last applied by a highlight command on this instance; it is null until one runs,
        /// and until then LastHighlightText does nothing.
        /// </summary>
        Brush _lastHighlightBrush = null;

        #region Command Bindings

        void InitializeCommandBindings()
        {
            // Clearing first means a repeated call replaces the bindings instead of adding a
            // second handler pair for the same command.
            CommandBindings.Clear();

            // Font.
            CommandBindings.Add(new CommandBinding(RtfControlCommands.ToolboxControlFontFamily, ToolboxControlFontFamilyCommandExecute, ToolboxControlFontFamilyCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.ToolboxControlFontSize, ToolboxControlFontSizeCommandExecute, ToolboxControlFontSizeCanExecute));

            // Color.
            CommandBindings.Add(new CommandBinding(RtfControlCommands.ToolboxControlApplyForeground, ToolboxControlApplyForegroundCommandExecute, ToolboxControlApplyForegroundCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.ToolboxControlApplyDefaultForeground, ToolboxControlApplyDefaultForegroundCommandExecute, ToolboxControlApplyDefaultForegroundCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.ToolboxControlApplyLastForeground, ToolboxControlApplyLastForegroundCommandExecute, ToolboxControlApplyLastForegroundCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.HighlightText, HighlightTextCommandExecute, HighlightTextCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.DefaultHighlightText, DefaultHighlightTextCommandExecute, DefaultHighlightTextCanExecute));
            CommandBindings.Add(new CommandBinding(RtfControlCommands.LastHighlightText, LastHighlightTextCommandExecute, LastHighlightTextCanExecute));

            // Paragraph
            CommandBindings.Add(new CommandBinding(EditingCommands.DecreaseFontSize, DecreaseFontSizeCommandExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.IncreaseFontSize, IncreaseFontSizeCommandExecute, FormatCanExecute));

            // These WPF EditingCommands are bound on this panel, and each handler below
            // re-executes the same command against the referenced control's RichTextBox; all of
            // them share FormatCanExecute, so they enable and disable together.
            CommandBindings.Add(new CommandBinding(EditingCommands.ToggleBold, ToggleBoldCommandExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.ToggleItalic, ToggleItalicCommandExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.ToggleUnderline, ToggleUnderlineCommandExecute, FormatCanExecute));

            CommandBindings.Add(new CommandBinding(EditingCommands.ToggleBullets, ToggleBulletsExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.ToggleNumbering, ToggleNumberingExecute, FormatCanExecute));

            CommandBindings.Add(new CommandBinding(EditingCommands.AlignLeft, AlignLeftExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.AlignCenter, AlignCenterExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.AlignRight, AlignRightExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.AlignJustify, AlignJustifyExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.IncreaseIndentation, IncreaseIndentationExecute, FormatCanExecute));
            CommandBindings.Add(new CommandBinding(EditingCommands.DecreaseIndentation, DecreaseIndentationExecute, FormatCanExecute));
        }

        #region Format (Paragraph)

        public void FormatCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Exactly one reference object is required: with 0 there is no target, and with 2 or
            // more the handlers, which only ever use index 0, would touch just the first.
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        public void DecreaseFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Re-issues the command with a null parameter and the RichTextBox as target, so the
            // text box's built-in handling changes its current selection; this relies on
            // CanExecute having found exactly one reference object.
            EditingCommands.DecreaseFontSize.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void IncreaseFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.IncreaseFontSize.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }

        public void ToggleBoldCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.ToggleBold.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void ToggleItalicCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.ToggleItalic.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void ToggleUnderlineCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.ToggleUnderline.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }

        public void AlignRightExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.AlignRight.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void AlignLeftExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.AlignLeft.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void DecreaseIndentationExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.DecreaseIndentation.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void IncreaseIndentationExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.IncreaseIndentation.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void AlignJustifyExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.AlignJustify.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void AlignCenterExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.AlignCenter.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }

        public void ToggleNumberingExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.ToggleNumbering.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }
        public void ToggleBulletsExecute(object sender, ExecutedRoutedEventArgs e)
        {
            EditingCommands.ToggleBullets.Execute(null, ((IRtfControl)ReferenceObjs[0]).RichTextBox);
        }

        #endregion // Format

        #region Font Family

        // This is the CanExecute fires when the text selection changes in the RichTextBox.
        public void ToolboxControlFontFamilyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Applies the same exactly-one rule as FormatCanExecute; when it fails, the handler
            // returns before touching the parameter.
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
            {
                e.CanExecute = false;
                return;
            }
            else
                e.CanExecute = true;

            if ( e.Parameter == null)
                return;

            // Only a FontFamilyValueCommandParameter is filled in; any other parameter leaves the
            // command enabled without reporting a value.
            FontFamilyValueCommandParameter param = e.Parameter as FontFamilyValueCommandParameter;
            if ( param == null )
                return;
            // TextRange.GetPropertyValue returns DependencyProperty.UnsetValue when the selection
            // spans more than one family, for example text that starts in Tahoma and ends in
            // Arial; Handled is then false, otherwise the common family is reported through
            // UpdatedValue.
            object fontFamilyObj = ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.GetPropertyValue(TextElement.FontFamilyProperty);
            if (fontFamilyObj == DependencyProperty.UnsetValue)
                param.Handled = false;
            else
            {
                param.UpdatedValue = ((System.Windows.Media.FontFamily)fontFamilyObj);
                param.Handled = true;
            }
        }

        // This CommandExecute executes when a font is selected in the RibbonFontFamilyComboBox.
        public void ToolboxControlFontFamilyCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;

            FontFamilyValueCommandParameter param = e.Parameter as FontFamilyValueCommandParameter;
            if (param == null || param.Value == null)
                return;

            // A non-null PreviewValue takes precedence over Value, yet Value must still be
            // non-null because of the check above. Control.FontFamilyProperty is an owner alias of
            // TextElement.FontFamilyProperty, so this writes the same property the CanExecute
            // handler reads.
            if (param.PreviewValue == null)
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.FontFamilyProperty, param.Value);
            else
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.FontFamilyProperty, param.PreviewValue);
        }

        #endregion // Font Family

        #region Font Size

        // This is the CanExecute fires when the text selection changes in the RichTextBox.
        public void ToolboxControlFontSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
            {
                e.CanExecute = false;
                return;
            }
            else
                e.CanExecute = true;

            if (e.Parameter == null)
                return;

            // Same pattern as the font family check, but the selection's size is unboxed as a
            // double; mixed sizes give UnsetValue and Handled false.
            DoubleValueCommandParameter param = e.Parameter as DoubleValueCommandParameter;
            if ( param == null )
                return;
            object fontSizeObj = ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.GetPropertyValue(TextElement.FontSizeProperty);
            if (fontSizeObj == DependencyProperty.UnsetValue)
                param.Handled = false;
            else
            {
                param.UpdatedValue = (double)fontSizeObj;
                param.Handled = true;
            }
        }

        // This CommandExecute executes when a font size is changed in the RibbonFontSizeTextBox.
        public void ToolboxControlFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;

            DoubleValueCommandParameter param = e.Parameter as DoubleValueCommandParameter;
            // NaN stands for "no value" in place of null. A NaN Value aborts, and a NaN
            // PreviewValue means Value is applied. For example, Value 12 with PreviewValue 16
            // applies 16, while Value 12 with PreviewValue NaN applies 12.
            if (param == null || double.IsNaN(param.Value))
                return;

            if (double.IsNaN(param.PreviewValue))
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.FontSizeProperty, param.Value);
            else
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.FontSizeProperty, param.PreviewValue);
        }

        #endregion // Font Size

        #region Foreground

        public void ToolboxControlApplyForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
            {
                e.CanExecute = false;
                return;
            }
            else
                e.CanExecute = true;
            
            // No separate null check is needed, because the as-cast also yields null for a null
            // parameter.
            BrushValueCommandParameter param = e.Parameter as BrushValueCommandParameter;
            if ( param  == null )
                return;
            // Reads the selection's foreground; a selection with mixed colours gives UnsetValue
            // and Handled false.
            object brushObj = ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.GetPropertyValue(TextElement.ForegroundProperty);
            if ( brushObj == DependencyProperty.UnsetValue )
                param.Handled = false;
            else
            {
                param.UpdatedValue = (System.Windows.Media.Brush)brushObj;
                param.Handled = true;
            }
        }
        public void ToolboxControlApplyForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                System.Windows.Media.Brush selectedBrush;
                // Two parameter shapes are accepted: a BrushValueCommandParameter supplies its
                // Value, and an ObjectValueCommandParameter supplies its UpdatedValue cast to
                // Brush. Any other type returns without changing the text or the remembered brush.
                if (e.Parameter is BrushValueCommandParameter)
                    selectedBrush = ((BrushValueCommandParameter)e.Parameter).Value;
                else if (e.Parameter is ObjectValueCommandParameter)
                    selectedBrush = (System.Windows.Media.Brush)((ObjectValueCommandParameter)e.Parameter).UpdatedValue;
                else
                    return;

                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(TextElement.ForegroundProperty, selectedBrush);

                // Recorded after applying, so the last-foreground command reapplies exactly this
                // brush.
                _lastForegroundBrush = selectedBrush;
            }
        }

        public void ToolboxControlApplyDefaultForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }
        /// <summary>
        /// Sets the selection to black and records black as the last brush, so a later
        /// last-foreground command also gives black.
        /// </summary>
        public void ToolboxControlApplyDefaultForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.ForegroundProperty, System.Windows.Media.Brushes.Black);

            _lastForegroundBrush = System.Windows.Media.Brushes.Black;
        }

        public void ToolboxControlApplyLastForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }
        public void ToolboxControlApplyLastForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Null only before any foreground command has run on this instance; in that case
            // nothing is applied.
            if (_lastForegroundBrush != null)
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(Control.ForegroundProperty, _lastForegroundBrush);
        }

        #endregion // Foreground

        #region Highlight

        public void HighlightTextCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
            {
                e.CanExecute = false;
                return;
            }
            else
                e.CanExecute = true;

            BrushValueCommandParameter param = e.Parameter as BrushValueCommandParameter;
            if (param == null)
                return;
            // Highlight maps to the text's Background property; the read-back follows the same
            // UnsetValue rule as foreground.
            object brushObj = ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.GetPropertyValue(TextElement.BackgroundProperty);
            if (brushObj == DependencyProperty.UnsetValue)
                param.Handled = false;
            else
            {
                param.UpdatedValue = (System.Windows.Media.Brush)brushObj;
                param.Handled = true;
            }
        }
        /// <summary>
        /// Mirrors the foreground handler, accepting the same two parameter shapes, but writes
        /// Background.
        /// </summary>
        public void HighlightTextCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter != null)
            {
                System.Windows.Media.Brush selectedBrush;
                if (e.Parameter is BrushValueCommandParameter)
                    selectedBrush = ((BrushValueCommandParameter)e.Parameter).Value;
                else if (e.Parameter is ObjectValueCommandParameter)
                    selectedBrush = (System.Windows.Media.Brush)((ObjectValueCommandParameter)e.Parameter).UpdatedValue;
                else
                    return;

                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(TextElement.BackgroundProperty, selectedBrush);

                // Recorded after applying, so the last-highlight command reapplies exactly this
                // brush.
                _lastHighlightBrush = selectedBrush;
            }
        }

        public void DefaultHighlightTextCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }
        public void DefaultHighlightTextCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(TextElement.BackgroundProperty, System.Windows.Media.Brushes.Transparent);

            // Transparent rather than null is used as the default highlight, so it removes visible
            // highlighting while still leaving a brush that LastHighlightText can reapply.
            _lastHighlightBrush = System.Windows.Media.Brushes.Transparent;
        }

        public void LastHighlightTextCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if ( ReferenceObjs.Count == 0 ||
                 ReferenceObjs.Count > 1 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }
        public void LastHighlightTextCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Null only before any highlight command has run on this instance; in that case
            // nothing is applied.
            if (_lastHighlightBrush != null)
                ((IRtfControl)ReferenceObjs[0]).RtfTextSelected.ApplyPropertyValue(TextElement.BackgroundProperty, _lastHighlightBrush);
        }

        #endregion // Highlight

        #endregion // Command Bindings
    }
}
