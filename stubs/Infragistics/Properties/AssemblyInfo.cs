// Stand-in for the Infragistics WPF 12.1 assembly (InfragisticsWPF4.v12.1): the XML namespaces that
// the BoardToolbox XAML pages use for the chart and the data grid.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/Chart", "Infragistics.Windows.Chart")]
[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]
