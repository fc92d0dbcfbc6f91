using System;

using System.Drawing;

using XmlToExcel.ObjectModel;

using Aspose.Cells;



namespace XmlToExcel
{
    /// <summary>
    /// Static helpers only; the private constructor keeps the class from being instantiated.
    /// </summary>
    public class HelperUtilities
    {
        private HelperUtilities()
        {

        }

        /// <summary>
        /// Converts the group table text alignment enumeration into the equivalent Excel TextAlignmentType enumeration.
        /// </summary>
        /// <param name="groupTableTextAlignment"></param>
        /// <returns></returns>
        public static TextAlignmentType GetTextAlignment(GroupTableTextAlignment groupTableTextAlignment)
        {
            // Any value other than Centre or Right, including Left and undefined enum values,
            // falls through to left alignment.
            switch (groupTableTextAlignment)
            {
                case GroupTableTextAlignment.Centre:
                    return TextAlignmentType.Center;
                case GroupTableTextAlignment.Right:
                    return TextAlignmentType.Right;
                case GroupTableTextAlignment.Left:
                default:
                    return TextAlignmentType.Left;
            }
        }

        /// <summary>
        /// Tries to parse a string as a double value, and checks whether it is a special number (and not to be treated as a double)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="doubleValue"></param>
        /// <param name="isSpecialNumber"></param>
        /// <returns></returns>
        public static bool TryParseNumericValue(string value, out double doubleValue, out bool isSpecialNumber)
        {
            // Reset first so the flag is false whenever parsing fails, since out parameters must
            // be assigned on every path.
            isSpecialNumber = false;

            // Try converting XML attribute to double value. XML numbers use a point, whatever the
            // machine's regional settings.
            if (double.TryParse(value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out doubleValue))
            {
                // Set flag if special number
                if (Double.IsInfinity(doubleValue) || Double.IsNaN(doubleValue))
                {
                    // Infinity and NaN still count as a successful parse; callers must check this
                    // flag before writing the value as an ordinary number.
                    isSpecialNumber = true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when the text does not parse, and returns infinities and NaN as values
        /// because the special-number flag is discarded.
        /// </summary>
        public static double? TryParseNumericValue(string value)
        {
            bool isSpecialNumber;
            double doubleValue;
            bool conversionSuccessful = TryParseNumericValue(value, out doubleValue, out isSpecialNumber);

            if (conversionSuccessful)
                return doubleValue;
            else
                return null;
        }

        /// <summary>
        /// Sets a cell number style to exponent.
        /// </summary>
        /// <param name="targetCell"></param>
        public static void SetExponentCellNumberStyle(Cell targetCell)
        {
            // Excel 11 is the exponents style. Need to set the 'Number' member rather than the NumberFormat.
            SetCellNumberStyle(targetCell, 11);
        }

        /// <summary>
        /// Sets a cell number sytle given the cell and number style.
        /// </summary>
        /// <param name="targetCell"></param>
        public static void SetCellNumberStyle(Cell targetCell, int numberStyle)
        {
            // Style is fetched, changed and written back because changing the fetched copy alone
            // does not update the cell.
            Style cellStyle = targetCell.GetStyle();
            cellStyle.Number = numberStyle;
            targetCell.SetStyle(cellStyle);
        }

        /// <summary>
        /// Returns the same value so a check can be used inline; a null value raises
        /// ArgumentNullException with the given parameter name.
        /// </summary>
        public static object ValidateNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name, name + " cannot be null.");
            }
            return value;
        }

        /// <summary>
        /// Null is rejected by the null check before Length is read; whitespace-only strings pass.
        /// </summary>
        public static string ValidateStringNotNullAndNotEmpty(string value, string name)
        {
            ValidateNotNull(value, name);

            if (value.Length == 0)
            {
                throw new ArgumentException(name + " cannot be empty string.", name);
            }
            return value;
        }

        /// <summary>
        /// Tests whether a convert flag is set
        /// </summary>
        /// <param name="convertFlags"></param>
        /// <param name="targetFlag"></param>
        /// <returns></returns>
        public static bool IsConvertFlagSet(ConvertFlags convertFlags, ConvertFlags targetFlag)
        {
            // True if all the bits are set in the flags
            return (convertFlags & targetFlag) == targetFlag;
        }

        /// <summary>
        /// Gets the name of an excel column given the column number as an int. Inefficient at this time because it
        /// uses string concatenation.
        /// </summary>
        /// <param name="columnNumber"></param>
        /// <returns></returns>
        public static string GetExcelColumnName(int columnNumber)
        {
            // Bijective base-26 with 1 as the first column: 1 gives "A", 26 gives "Z", 27 gives
            // "AA", 28 gives "AB". Zero or negative input gives an empty string.
            int dividend = columnNumber;
            string columnName = String.Empty;
            while (dividend > 0)
            {
                // Subtracting one first maps 26 to 'Z' rather than a zero digit; 65 is the
                // character code of 'A'.
                int modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                // Removes the last letter's share before dividing, e.g. 28 gives (28 - 1) / 26 =
                // 1, which becomes "A".
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }

        /// <summary>
        /// Handles colour code. The Hex code should start with '#'
        /// </summary>
        /// <param name="colorString"></param>
        /// <returns></returns>
        public static System.Drawing.Color GetColourFromString(string colorString)
        {
            // A leading '#' is read as an HTML hex code; anything else is looked up as a known
            // colour name. A null string throws here.
            if (colorString.StartsWith("#"))
                return System.Drawing.ColorTranslator.FromHtml(colorString);
            else
                return System.Drawing.Color.FromName(colorString);
        }

        /// <summary>
        /// Width is the sum of each column's cell count, so a column spanning several cells counts
        /// as more than one; no columns gives 0.
        /// </summary>
        public static int GetMaxColumnForTable(GroupTableInfo table)
        {
            int tableWidth = 0;
            foreach (TableColumnInfo column in table.Columns)
            {
                tableWidth += column.CellCount;
            }
            return tableWidth;
        }

        /// <summary>
        /// Starts from the chart width less one, so the result is at least chart.Width - 1 even
        /// when every series is hidden.
        /// </summary>
        public static int GetMaxColumnForChart(ScatterXYChartInfo chart)
        {
            int maxColumn = chart.Width - 1;
            int seriesLength, seriesStart = 0, seriesEnd = chart.Width - 1;
            foreach (ChartSeries series in chart.ChartSeries)
            {
                // Skip the hidden series
                if (series.IsHidden) 
                {
                    continue;
                }

                // Include the X/Y data, but don't include the series values (since we don't know how long they are)
                if (series.Orientation == ChartSeriesOrientation.Horizontal)
                    seriesLength = series.SeriesPoints.Count;
                else
                    seriesLength = 2;

                // A floated series is placed after the previous series' end with one column of
                // gap; a non-floated one restarts from its own length.
                if (series.IsFloated)
                    seriesStart = seriesEnd + 1 + seriesLength;
                else
                    seriesStart = seriesLength;

                // The end is set to the start, so the next floated series is measured from this
                // series' start column.
                seriesEnd = seriesStart;

                // Keep track of the longest series
                if (seriesStart > maxColumn) maxColumn = seriesStart;
            }

            return maxColumn;
        }

        /// <summary>
        /// Scans the elements in order; floated elements add to the running position, and others
        /// restart at column 0. An empty sheet gives 0.
        /// </summary>
        public static int GetMaxColumn(WorksheetInfo sheet)
        {
            int maxColumn = 0;
            int currentStart = 0;

            foreach (ElementInfo elem in sheet.Elements)
            {
                // If element not floating, reset the start position (column)
                if (!elem.IsFloated)
                {
                    currentStart = 0;
                }
                else
                {
                    // Spacing is added before the element's own width, so it sits to the left of
                    // the floated element.
                    currentStart += elem.FloatObjectSpacing;
                }

                if (elem is GroupTableInfo)
                {
                    GroupTableInfo table = (GroupTableInfo)elem;
                    currentStart += GetMaxColumnForTable(table);
                }
                else if (elem is ScatterXYChartInfo)
                {
                    ScatterXYChartInfo chart = (ScatterXYChartInfo)elem;
                    currentStart += GetMaxColumnForChart(chart);
                }
                else if (elem is TextInfo)
                {
                    // Each text element takes exactly one column.
                    currentStart += 1;
                }

                // Keep track of the largest column position
                if (currentStart > maxColumn)
                {
                    maxColumn = currentStart;
                }

            }
            return maxColumn;
        }
    }
}
