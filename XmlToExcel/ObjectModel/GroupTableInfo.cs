using System.Collections.Generic;

namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// A table element; its width is the sum of its columns' cell counts.
    /// </summary>
    public class GroupTableInfo : ElementInfo
    {
        List<TableColumnInfo> columns = new List<TableColumnInfo>();
        public List<TableColumnInfo> Columns
        {
            get { return columns; }
        }
    }
}
