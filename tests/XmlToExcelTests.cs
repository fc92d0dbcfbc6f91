/*
 * Unit tests for HelperUtilities that pin down how the converter sizes worksheets, charts and
 * tables in columns, writes A1 references and column names, sets cell number styles and alignment,
 * parses numbers, validates arguments, tests flags and reads colours. Two static builders, Table
 * and Series, create the object-model fixtures that the width tests combine on a worksheet. Each
 * test builds its own objects. The one test that changes the thread culture restores it before it
 * returns.
 */
using System;
using System.Drawing;
using Aspose.Cells;
using XmlToExcel;
using XmlToExcel.ObjectModel;
using Xunit;

namespace Tests
{
    public class XmlToExcelTests
    {
        /// <summary>
        /// Builds a table with one column per given cell count, so its measured width is the sum of
        /// those counts.
        /// </summary>
        static GroupTableInfo Table(bool floated, int spacing, params int[] cellCounts)
        {
            var table = new GroupTableInfo { IsFloated = floated, FloatObjectSpacing = spacing };
            foreach (var count in cellCounts)
                table.Columns.Add(new TableColumnInfo { CellCount = count });
            return table;
        }

        /// <summary>
        /// Adds points whose X and Y both equal the point index; only the count matters to the
        /// width tests.
        /// </summary>
        static ChartSeries Series(bool floated, bool hidden, ChartSeriesOrientation orientation, int points = 0)
        {
            var series = new ChartSeries { IsFloated = floated, IsHidden = hidden, Orientation = orientation };
            for (int i = 0; i < points; i++)
                series.SeriesPoints.Add(new ChartSeriesPoint { X = i, Y = i });
            return series;
        }

        [Fact]
        public void WorksheetWidthAddsFloatedElementsAndRestartsOthers()
        {
            var sheet = new WorksheetInfo();
            sheet.Elements.Add(Table(false, 5, 2, 3));            // 5
            var chart = new ScatterXYChartInfo { Width = 4, IsFloated = true, FloatObjectSpacing = 1 };
            chart.ChartSeries.Add(Series(true, false, ChartSeriesOrientation.Vertical));
            sheet.Elements.Add(chart);                            // 5 + 1 + (3 + 1 + 2) = 12
            // The text adds 3, taking the running width from 12 to 15.
            sheet.Elements.Add(new TextInfo { IsFloated = true, FloatObjectSpacing = 2 });  // 15
            // A non-floated element starts a new run, and only the widest run counts, so this 1
            // leaves the maximum at 15.
            sheet.Elements.Add(Table(false, 0, 1));               // restarts: 1
            Assert.Equal(15, HelperUtilities.GetMaxColumn(sheet));
            // With no elements the width is 0.
            Assert.Equal(0, HelperUtilities.GetMaxColumn(new WorksheetInfo()));
        }

        [Fact]
        public void ChartWidthSkipsHiddenSeriesAndMeasuresOrientation()
        {
            var chart = new ScatterXYChartInfo { Width = 3 };
            // With no series a chart of Width 3 measures 2.
            Assert.Equal(2, HelperUtilities.GetMaxColumnForChart(chart));
            // A hidden series adds nothing, however many points it has.
            chart.ChartSeries.Add(Series(true, true, ChartSeriesOrientation.Horizontal, 50));
            Assert.Equal(2, HelperUtilities.GetMaxColumnForChart(chart));
            chart.ChartSeries.Add(Series(true, false, ChartSeriesOrientation.Horizontal, 4));   // 2 + 1 + 4
            Assert.Equal(7, HelperUtilities.GetMaxColumnForChart(chart));
            chart.ChartSeries.Add(Series(true, false, ChartSeriesOrientation.Vertical));        // 7 + 1 + 2
            Assert.Equal(10, HelperUtilities.GetMaxColumnForChart(chart));
            // Restarting at 6 is below the earlier run of 10, so the maximum is unchanged.
            chart.ChartSeries.Add(Series(false, false, ChartSeriesOrientation.Horizontal, 6));  // restarts at 6
            Assert.Equal(10, HelperUtilities.GetMaxColumnForChart(chart));
        }

        [Fact]
        public void TableWidthIsTheSumOfCellCounts()
        {
            // With no columns the width is 0.
            Assert.Equal(0, HelperUtilities.GetMaxColumnForTable(Table(false, 0)));
            Assert.Equal(6, HelperUtilities.GetMaxColumnForTable(Table(false, 0, 1, 2, 3)));
        }

        [Fact]
        public void SeriesBoundaryGivesAbsoluteA1Ranges()
        {
            // Boundary rows and columns are zero-based. Row 2 becomes 3 and column 27 becomes 28,
            // which is AB. GetExcelColumnName is one-based, so there 27 is AA.
            var boundary = new ChartSeriesBoundary
            {
                SeriesXStartCellRow = 2, SeriesXEndCellRow = 11,
                SeriesYStartCellColumn = 27, SeriesYStartCellRow = 0, SeriesYEndCellColumn = 27, SeriesYEndCellRow = 9
            };
            Assert.Equal("$A$3:$A$12", boundary.SeriesXRange);
            Assert.Equal("$AB$1", boundary.SeriesYStartCell);
            Assert.Equal("$AB$1:$AB$10", boundary.SeriesYRange);
        }

        [Theory]
        [InlineData(0, "")]
        [InlineData(1, "A")]
        [InlineData(26, "Z")]
        [InlineData(27, "AA")]
        [InlineData(52, "AZ")]
        [InlineData(703, "AAA")]
        public void ExcelColumnNamesAreBijectiveBase26(int column, string name)
        {
            // Trace for 703: (703-1)%26=0 gives A, then 702/26=27; (27-1)%26=0 gives A, then
            // 26/26=1; (1-1)%26=0 gives the last A, so the result is AAA. Column 0 yields the
            // empty string.
            Assert.Equal(name, HelperUtilities.GetExcelColumnName(column));
        }

        [Fact]
        public void NumberStylesAreWrittenBackToTheCell()
        {
            var cell = new Cell();
            HelperUtilities.SetExponentCellNumberStyle(cell);
            // Reading the style back checks that the setter stores the changed style on the cell
            // and does not only edit a copy.
            Assert.Equal(11, cell.GetStyle().Number);
            HelperUtilities.SetCellNumberStyle(cell, 4);
            Assert.Equal(4, cell.GetStyle().Number);
        }

        [Fact]
        public void TextAlignmentMapsCentreAndRightAndDefaultsToLeft()
        {
            Assert.Equal(TextAlignmentType.Center, HelperUtilities.GetTextAlignment(GroupTableTextAlignment.Centre));
            Assert.Equal(TextAlignmentType.Right, HelperUtilities.GetTextAlignment(GroupTableTextAlignment.Right));
            Assert.Equal(TextAlignmentType.Left, HelperUtilities.GetTextAlignment(GroupTableTextAlignment.Left));
            // An enum value outside the defined members falls back to Left and does not throw.
            Assert.Equal(TextAlignmentType.Left, HelperUtilities.GetTextAlignment((GroupTableTextAlignment)42));
        }

        [Fact]
        public void NumericValuesParseWithSpecialNumbersFlagged()
        {
            double value;
            bool special;
            Assert.True(HelperUtilities.TryParseNumericValue("2.5", out value, out special));
            Assert.Equal(2.5, value);
            Assert.False(special);
            // "NaN" counts as a successful parse, but the special flag marks it.
            Assert.True(HelperUtilities.TryParseNumericValue("NaN", out value, out special));
            Assert.True(special);
            // On failure the special flag is also false.
            Assert.False(HelperUtilities.TryParseNumericValue("abc", out value, out special));
            Assert.False(special);

            // The single-argument overload returns a nullable double, which is null when the text
            // cannot be parsed.
            Assert.Equal(-3.0, HelperUtilities.TryParseNumericValue("-3"));
            Assert.True(double.IsNaN(HelperUtilities.TryParseNumericValue("NaN").Value));
            Assert.Null(HelperUtilities.TryParseNumericValue("1,2,x"));

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // In de-DE the "." is a group separator, so a culture-dependent parse would read "1.5"
            // as 15; this checks that parsing does not use the thread culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, HelperUtilities.TryParseNumericValue("1.5"));
            }
            finally
            {
                // The culture is restored in finally so a failed assert cannot leak de-DE into
                // other tests on this thread.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ValidationRejectsNullAndEmptyButPassesWhitespace()
        {
            var value = new object();
            Assert.Same(value, HelperUtilities.ValidateNotNull(value, "v"));
            Assert.Equal("v", Assert.Throws<ArgumentNullException>(() => HelperUtilities.ValidateNotNull(null, "v")).ParamName);
            // Whitespace passes the check; only null and the empty string are rejected.
            Assert.Equal(" ", HelperUtilities.ValidateStringNotNullAndNotEmpty(" ", "s"));
            Assert.Throws<ArgumentNullException>(() => HelperUtilities.ValidateStringNotNullAndNotEmpty(null, "s"));
            Assert.Equal("s", Assert.Throws<ArgumentException>(() => HelperUtilities.ValidateStringNotNullAndNotEmpty("", "s")).ParamName);
        }

        [Fact]
        public void ConvertFlagIsSetOnlyWhenAllItsBitsAre()
        {
            // 7 is 111 and 5 is 101 in binary, so every required bit is present.
            Assert.True(HelperUtilities.IsConvertFlagSet((ConvertFlags)7, (ConvertFlags)5));
            // 3 needs bit 2, which 1 lacks, so one matching bit is not enough.
            Assert.False(HelperUtilities.IsConvertFlagSet((ConvertFlags)1, (ConvertFlags)3));
            // A zero flag requires no bits, so it counts as set.
            Assert.True(HelperUtilities.IsConvertFlagSet((ConvertFlags)0, (ConvertFlags)0));
        }

        [Fact]
        public void ColoursComeFromHexCodesOrNames()
        {
            var hex = HelperUtilities.GetColourFromString("#FF8000");
            // The colours are compared by ToArgb because Color equality also compares known-colour
            // names, and a colour parsed from hex would not equal Color.FromArgb.
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), hex.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), HelperUtilities.GetColourFromString("Red").ToArgb());
            // A null argument surfaces as NullReferenceException and not as ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => HelperUtilities.GetColourFromString(null));
        }
    }
}
