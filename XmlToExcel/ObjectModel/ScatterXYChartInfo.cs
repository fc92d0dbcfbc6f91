using System.Collections.Generic;

namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// A scatter chart element with its series; Width is in columns.
    /// </summary>
    public class ScatterXYChartInfo : ElementInfo
    {
        int width;
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        List<ChartSeries> chartSeries = new List<ChartSeries>();
        public List<ChartSeries> ChartSeries
        {
            get { return chartSeries; }
        }
    }
}
