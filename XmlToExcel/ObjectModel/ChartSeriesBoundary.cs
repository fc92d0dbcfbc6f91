/*
 * Stores zero-based start and end cells for a series' X data and Y data, and renders them as
 * absolute A1-style references. Each cell property adds 1 to the row and the column and converts
 * the column through HelperUtilities.GetExcelColumnName. It then puts '$' before both parts. The
 * range properties join the start and end references with a colon.
 */
using System;





namespace XmlToExcel.ObjectModel
{
    public class ChartSeriesBoundary
    {
        int seriesXStartCellRow;
        public int SeriesXStartCellRow
        {
            get { return seriesXStartCellRow; }
            set { seriesXStartCellRow = value; }
        }

        /// <summary>
        /// All eight positions default to 0, so an untouched boundary yields the range "$A$1:$A$1".
        /// </summary>
        int seriesXStartCellColumn;
        public int SeriesXStartCellColumn
        {
            get { return seriesXStartCellColumn; }
            set { seriesXStartCellColumn = value; }
        }

        int seriesXEndCellRow;
        public int SeriesXEndCellRow
        {
            get { return seriesXEndCellRow; }
            set { seriesXEndCellRow = value; }
        }

        int seriesXEndCellColumn;
        public int SeriesXEndCellColumn
        {
            get { return seriesXEndCellColumn; }
            set { seriesXEndCellColumn = value; }
        }

        int seriesYStartCellRow;
        public int SeriesYStartCellRow
        {
            get { return seriesYStartCellRow; }
            set { seriesYStartCellRow = value; }
        }

        int seriesYStartCellColumn;
        public int SeriesYStartCellColumn
        {
            get { return seriesYStartCellColumn; }
            set { seriesYStartCellColumn = value; }
        }

        int seriesYEndCellRow;
        public int SeriesYEndCellRow
        {
            get { return seriesYEndCellRow; }
            set { seriesYEndCellRow = value; }
        }

        int seriesYEndCellColumn;
        public int SeriesYEndCellColumn
        {
            get { return seriesYEndCellColumn; }
            set { seriesYEndCellColumn = value; }
        }

        public string SeriesXStartCell
        {
            get
            {
                // Example: column 0, row 0 gives GetExcelColumnName(1), where the modulo is 0,
                // giving 'A', and the dividend becomes 0, so the result is "$A$1". Column 26, row
                // 4 gives GetExcelColumnName(27): (26 % 26) = 0 gives 'A' and the dividend becomes
                // 1, then 'A' again, so the result is "$AA$5".
                return String.Format("${0}${1}", HelperUtilities.GetExcelColumnName(SeriesXStartCellColumn + 1), (SeriesXStartCellRow + 1));
            }
        }

        public string SeriesYStartCell
        {
            get
            {
                return String.Format("${0}${1}", HelperUtilities.GetExcelColumnName(SeriesYStartCellColumn + 1), (SeriesYStartCellRow + 1));
            }
        }

        public string SeriesXEndCell
        {
            get
            {
                return String.Format("${0}${1}", HelperUtilities.GetExcelColumnName(SeriesXEndCellColumn + 1), (SeriesXEndCellRow + 1));
            }
        }

        public string SeriesYEndCell
        {
            get
            {
                return String.Format("${0}${1}", HelperUtilities.GetExcelColumnName(SeriesYEndCellColumn + 1), (SeriesYEndCellRow + 1));
            }
        }

        public string SeriesXRange
        {
            get
            {
                // Example: X start at row 1, column 0 and X end at row 10, column 0 give
                // "$A$2:$A$11". Start and end are joined in the order they are stored.
                return String.Format("{0}:{1}", SeriesXStartCell, SeriesXEndCell);
            }
        }

        public string SeriesYRange
        {
            get
            {
                return String.Format("{0}:{1}", SeriesYStartCell, SeriesYEndCell);
            }
        }
    }
}
