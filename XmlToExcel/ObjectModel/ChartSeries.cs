/*
 * Describes one chart series: its points, name, appearance, type, orientation, float and hidden
 * flags, and the cells its data occupies. Points, appearance and boundary are created with the
 * series and have no setter, so callers fill them in place.
 */
using System.Collections.Generic;




namespace XmlToExcel.ObjectModel
{
    public class ChartSeries
    {
        List<ChartSeriesPoint> seriesPoints = new List<ChartSeriesPoint>();
        public List<ChartSeriesPoint> SeriesPoints
        {
            get { return seriesPoints; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        ChartSeriesAppearance appearance = new ChartSeriesAppearance();
        public ChartSeriesAppearance Appearance
        {
            get { return appearance; }
        }

        ChartSeriesType seriesType = ChartSeriesType.General;
        public ChartSeriesType SeriesType
        {
            get { return seriesType; }
            set { seriesType = value; }
        }

        /// <summary>
        /// In HelperUtilities.GetMaxColumnForChart a vertical series counts as 2 columns, and a
        /// horizontal series counts as one column per point.
        /// </summary>
        ChartSeriesOrientation orientation = ChartSeriesOrientation.Vertical;
        public ChartSeriesOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        /// <summary>
        /// Defaults to true. The column estimate starts a floated series past the previous one's
        /// end plus its own length, and starts a non-floated one at its length alone.
        /// </summary>
        bool isFloated = true;
        public bool IsFloated
        {
            get { return isFloated; }
            set { isFloated = value; }
        }

        /// <summary>
        /// Hidden series are skipped entirely by the chart column estimate.
        /// </summary>
        bool isHidden = false;
        public bool IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }

        ChartSeriesBoundary seriesBoundary = new ChartSeriesBoundary();
        public ChartSeriesBoundary SeriesBoundary
        {
            get { return seriesBoundary; }
        }
    }
}
