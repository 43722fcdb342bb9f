// Stand-in for DevExpress's WPF grid: maps the grid's XAML namespace onto the stand-in types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
