// Stand-in for Actipro's WPF control library: the XML namespaces its ribbon and shared controls
// are known by in XAML.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/ribbon", "ActiproSoftware.Windows.Controls.Ribbon.Controls")]
[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/shared", "ActiproSoftware.Windows.Controls")]
