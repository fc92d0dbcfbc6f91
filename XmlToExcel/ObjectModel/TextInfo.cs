namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// A text element; it takes one column.
    /// </summary>
    public class TextInfo : ElementInfo
    {
    }
}
