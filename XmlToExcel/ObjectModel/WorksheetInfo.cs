/*
 * A named worksheet with its ordered elements. HelperUtilities.GetMaxColumn walks them in list
 * order, so that order decides where floated elements are placed.
 */
using System.Collections.Generic;




namespace XmlToExcel.ObjectModel
{
    public class WorksheetInfo
    {
        string worksheetName;
        public string WorksheetName
        {
            get { return worksheetName; }
            set { worksheetName = value; }
        }

        List<ElementInfo> elements = new List<ElementInfo>();
        public List<ElementInfo> Elements
        {
            get { return elements; }
        }
    }
}
