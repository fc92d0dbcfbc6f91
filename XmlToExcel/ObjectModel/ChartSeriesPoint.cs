/*
 * Holds one data point of a series as X, Y and Z values. The column estimate for a horizontal
 * series uses only how many points there are.
 */
namespace XmlToExcel.ObjectModel
{
    public class ChartSeriesPoint
    {
        double xValue;
        public double X
        {
            get { return xValue; }
            set { xValue = value; }
        }

        double yValue;
        public double Y
        {
            get { return yValue; }
            set { yValue = value; }
        }

        double zValue;
        public double Z
        {
            get { return zValue; }
            set { zValue = value; }
        }
    }
}
