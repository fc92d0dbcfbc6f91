/*
 * Describes one chart axis with settable fields: its title, side, type and optional lower and
 * upper bounds.
 */
namespace XmlToExcel.ObjectModel
{
    public class ChartAxis
    {
        string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        ChartAxisSide axisSide;
        public ChartAxisSide AxisSide
        {
            get { return axisSide; }
            set { axisSide = value; }
        }


        ChartAxisType axisType;
        public ChartAxisType ChartAxisType
        {
            get { return axisType; }
            set { axisType = value; }
        }

        /// <summary>
        /// Min and Max are nullable so that an unset bound can be told apart from an explicit bound
        /// of 0.
        /// </summary>
        double? axisMin;
        public double? Min
        {
            get { return axisMin; }
            set { axisMin = value; }
        }

        double? axisMax;
        public double? Max
        {
            get { return axisMax; }
            set { axisMax = value; }
        }
    }
}
