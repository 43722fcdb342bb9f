// Stand-in for DevExpress's WPF grid: the severity of a cell validation error.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>
    /// How serious a validation error reported by a cell is.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>The value is suspect; the editor shows the message as a warning.</summary>
        Warning
    }
}
