using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Base of the controls the user clicks (labels and buttons). They show a value of their
    /// layout, coloured by the alerts of its block, and a click runs the action of their settings:
    /// a procedure, another screen, a refresh, the save or undo of the ATO container, or a web
    /// address. They are value controls, so that a mask can hold them.
    /// </summary>
    public class BoardClickableControl : BoardValueControl, IBoardConfigurableControl
    {
        /// <summary>
        /// Turns a value of the layout into the image it names, for the layouts whose value is an
        /// image.
        /// </summary>
        protected readonly ValueToImageSourceConverter _converter = new ValueToImageSourceConverter();

        /// <summary>
        /// The click settings of the control.
        /// </summary>
        public virtual BoardClickableControlConfigurationProperties GetConfigurationProperties()
        {
            return ConfigurationProperties as BoardClickableControlConfigurationProperties;
        }

        /// <summary>
        /// The caption as set by the user, before its placeholders are filled.
        /// </summary>
        public virtual string GetCaption()
        {
            BoardClickableControlConfigurationProperties properties = GetConfigurationProperties();
            return properties == null ? string.Empty : properties.Caption;
        }

        /// <summary>
        /// Runs the action of the given settings (the control's own, or a copy whose target the
        /// layout supplied).
        /// </summary>
        protected void Clicked(BoardClickableControlConfigurationProperties properties)
        {
            if (properties == null || properties.IsActionNone)
                return;

            Run(properties.IsActionProcedure, properties.IsActionScreen, properties.Comment, properties.ConfirmMessage, properties.Password,
                properties.Screen, properties.PropagatePagers, properties.PropagateSelect, properties.IsNavigateSelf,
                properties.IsActionSaveATO, properties.IsActionUndoATO, properties.IsActionRefresh, properties.CoreProcedure,
                properties.IsNavigateToUrl, properties.NavigateUrl);
        }

        /// <summary>
        /// The alert colours of the shown value, or null when its block has no alerts or the result
        /// holds no number for it. The alert is read on the block the value block names for its
        /// alerts, otherwise on the value block itself.
        /// </summary>
        protected ColorCoding GetColorCoding()
        {
            var valueLayout = Layout as ValueControlLayout;
            if (valueLayout == null || Result == null || Result.Values == null)
                return null;

            Block valueCube = valueLayout.ValueCube;
            if (valueCube == null || valueCube.AlertType == AlertTypeEnum.None)
                return null;

            Block alertBlock = valueCube.AlertByBlockID != System.Guid.Empty ? Layout.CoreLayout.GetBlockByID(valueCube.AlertByBlockID) : null;
            int column = Layout.CoreLayout.GetColumnPositionInResult((alertBlock ?? valueCube).ID, Result);
            int row = Result.Values.GetLength(0) - 1;
            if (column < 0 || column >= Result.Values.GetLength(1) || row < 0)
                return null;

            object cell = Result.Values[row, column];
            double alertValue;
            if (cell == null || !System.Convert.ToString(cell, CultureInfo.CurrentCulture).BoardTryParseNumber(out alertValue))
                return null;

            return LayoutUtilities.DetermineColorCoding(alertValue, valueCube, true);
        }

        /// <summary>
        /// Paints a text with the alert colours of the shown value; without alerts the text takes
        /// back the colours it inherits.
        /// </summary>
        protected void SetColorCodingOnControl(TextBlock text)
        {
            ColorCoding colorCoding = GetColorCoding();
            if (colorCoding == null)
            {
                text.ClearValue(TextBlock.BackgroundProperty);
                text.ClearValue(TextBlock.ForegroundProperty);
                return;
            }

            text.Background = colorCoding.BackColor ?? Brushes.Transparent;
            if (colorCoding.TextColor != null)
                text.Foreground = colorCoding.TextColor;
            else
                text.ClearValue(TextBlock.ForegroundProperty);
        }
    }
}
