// Stand-in for Telerik UI for WPF: the XML namespace that the XAML pages use.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.ChartView")]
[assembly: XmlnsPrefix("http://schemas.telerik.com/2008/xaml/presentation", "telerik")]
