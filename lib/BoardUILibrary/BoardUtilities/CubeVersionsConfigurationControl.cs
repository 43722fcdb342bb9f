using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Shows how a cube is dimensioned: the entities of its structure, from the most aggregated to
    /// the most detailed as the server lists them, for the control that uses the cube.
    /// </summary>
    public class CubeVersionsConfigurationControl : UserControl
    {
        private readonly Button m_CloseButton = DialogLayout.CreateButton("Close", true, true);

        /// <summary>
        /// Creates the panel for a cube.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="owner">The control that uses the cube.</param>
        public CubeVersionsConfigurationControl(Cube cube, ICubeVersionsOwner owner)
        {
            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(new TextBlock { Text = cube == null ? string.Empty : cube.ToString(), FontWeight = FontWeights.Bold });
            form.Children.Add(DialogLayout.Label("Dimensioned by"));

            var entities = new ListBox { MinHeight = 80 };
            var database = BoardContext.Current.CurrentScreen == null ? null : BoardContext.Current.CurrentScreen.DefaultDatabase;
            var dataDictionary = string.IsNullOrEmpty(database) ? null : BoardContext.Current.GetDataDictionary(database);
            if (cube != null && cube.Structure != null)
            {
                foreach (int entityIdx in cube.Structure)
                {
                    var entity = dataDictionary == null ? null : dataDictionary.GetEntity(entityIdx);
                    entities.Items.Add(entity != null ? entity.Description : entityIdx.ToString());
                }
            }
            form.Children.Add(entities);
            Content = DialogLayout.Frame(form, m_CloseButton);
            MinWidth = 260;
        }

        /// <summary>
        /// The buttons that close the panel.
        /// </summary>
        public Button[] GetClosingButtons()
        {
            return new[] { m_CloseButton };
        }
    }
}
