namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// Horizontal alignment of text in a group table's cells.
    /// </summary>
    public enum GroupTableTextAlignment
    {
        Left,
        Centre,
        Right
    }

    public enum ChartSeriesType
    {
        General
    }

    /// <summary>
    /// Vertical series write their X and Y data in two columns; horizontal ones in rows.
    /// </summary>
    public enum ChartSeriesOrientation
    {
        Vertical,
        Horizontal
    }

    public enum ChartSeriesAppearanceMarker
    {
    }

    public enum ChartSeriesLineType
    {
    }

    public enum ChartAxisSide
    {
    }

    public enum ChartAxisType
    {
    }
}
