namespace BoardToolbox.Controls
{
    /// <summary>
    /// Marks a gauge whose face takes the colour chosen for the cockpit. A gauge without it keeps
    /// the look of its markup, and the cockpit offers the colour setting only when one of its
    /// gauges carries this mark.
    /// </summary>
    public interface IColorableGauge
    {
    }
}
