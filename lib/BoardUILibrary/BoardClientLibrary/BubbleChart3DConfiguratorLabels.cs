using System.Windows;
using System.Windows.Controls;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardClientLibrary
{
    /// <summary>
    /// The panel that shows or hides the axis labels of the selected bubble charts (their
    /// "IsLabelXVisible", "IsSecondaryLabelXVisible", "IsLabelYVisible" and
    /// "IsSecondaryLabelYVisible" settings). A box is undetermined when the charts differ.
    /// </summary>
    public class BubbleChart3DConfiguratorLabels : BoardRibbonConfigurationControl
    {
        private readonly StackPanel m_Boxes = new StackPanel { Margin = new Thickness(4) };
        private bool m_IsReading;

        /// <summary>
        /// Creates the panel.
        /// </summary>
        public BubbleChart3DConfiguratorLabels()
        {
            AddBox("X axis labels", "IsLabelXVisible");
            AddBox("Secondary X axis labels", "IsSecondaryLabelXVisible");
            AddBox("Y axis labels", "IsLabelYVisible");
            AddBox("Secondary Y axis labels", "IsSecondaryLabelYVisible");
            Content = m_Boxes;
            ReferenceObjsIsChanged();
        }

        /// <summary>
        /// Shows the label settings of the new selection.
        /// </summary>
        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();
            m_IsReading = true;
            foreach (CheckBox box in m_Boxes.Children)
            {
                var value = ConfigurationControlUtilities.GetCommonValue((string)box.Tag, this);
                box.IsChecked = value is bool ? (bool?)(bool)value : null;
            }
            m_IsReading = false;
            IsEnabled = ReferenceObjs.Count > 0;
        }

        private void AddBox(string label, string propertyName)
        {
            var box = new CheckBox { Content = Localize.Me(label), Tag = propertyName, Margin = new Thickness(0, 2, 0, 2) };
            box.Click += (sender, e) =>
            {
                if (!m_IsReading)
                    ConfigurationControlUtilities.SetCommonValue(propertyName, box.IsChecked == true, this);
            };
            m_Boxes.Children.Add(box);
        }
    }
}
