/*
 * Chart control whose default layout is a ChartLayout built on the owner screen's default
 * database.
 */
using System.Windows;
using BoardSharedStructures;
using BoardUILibrary;
using DevExpress.Xpf.Core;

namespace BoardToolbox.Controls
{
    public class BaseChartControl : BoardToolboxControlWithLayout
    {
        public override Layout GetDefaultLayout()
        {
            // With no owner screen, ChartLayout receives a null database.
            return new ChartLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
        }
    }
}
