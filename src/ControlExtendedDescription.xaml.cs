using System;
using System.Windows.Documents;
using System.ComponentModel;
using BoardClientLibrary;
using BoardUtilities;

namespace BoardToolbox
{
	/// <summary>
	/// Interaction logic for ControlExtendedDescription.xaml
	/// </summary>
	public partial class ControlExtendedDescription : BoardWindowsConfigurationControl, IDefaultConfigWindow
	{

		#region proprieta'
		/// <summary>
		/// Imposta l'Annotazione (RichTextBox) del componente selezionato
		/// </summary>
		public FlowDocument Annotation
		{
			// Only the first selected object is read and written; the others in a multiple
			// selection keep their own annotation.
			get
			{
				// With no selection the getter returns null and the setter does nothing, so the
				// editor never writes into an empty list.
				if (ReferenceObjs.Count <= 0)
					return null;
				return BoardClientUtils.FromStringToFlowDoc(ReferenceObjs[0].ConfigurationProperties.Annotation);
			}
			set
			{
				if (ReferenceObjs.Count <= 0)
					return;
				ReferenceObjs[0].ConfigurationProperties.Annotation = BoardClientUtils.FromFlowDocToString(value);
			}
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlExtendedDescription" /> class.
		/// </summary>
		public ControlExtendedDescription()
		{
			this.GroupName = BoardUtilities.Globalization.Localize.Me("Annotations");
			PropertyChanged += new PropertyChangedEventHandler(Comments_PropertyChanged);
			InitializeComponent();
		}
		#region eventi
		/// <summary>
		/// Handles the PropertyChanged event of the Comments control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		private void Comments_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A new selection must make the rich text box reload Annotation from the new first
			// object.
			if (e.PropertyName == "ReferenceObjs")
			{
				NotifyPropertyChanged("Annotation");
			}
		}
		#endregion
	}
}
