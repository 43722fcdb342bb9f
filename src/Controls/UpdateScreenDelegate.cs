using BoardClientLibrary;
using System.Windows.Controls;
using BoardUILibrary;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using System.Drawing.Imaging;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Serialization;
using DevExpress.Xpf.Grid;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This delegate is used to call back a UI method in order to update the screen layout after changing
    /// </summary>
    /// <param name="x">windows width</param>
    /// <param name="y">windows height</param>
    public delegate void UpdateScreenDelegate(ref int x, ref int y);
}
