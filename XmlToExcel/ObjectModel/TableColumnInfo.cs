namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// One table column, which may span several cells.
    /// </summary>
    public class TableColumnInfo
    {
        int cellCount;
        public int CellCount
        {
            get { return cellCount; }
            set { cellCount = value; }
        }
    }
}
