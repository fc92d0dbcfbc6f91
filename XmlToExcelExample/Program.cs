/*
 * Builds a worksheet description in memory (a table, then a floated chart and a floated text) and
 * prints what the helper utilities compute from it: the sheet's maximum column, the chart series'
 * X and Y ranges, the number format the exponent helper puts on a cell, and the parse of an
 * exponent-notation string.
 */
using System;
using Aspose.Cells;
using XmlToExcel;
using XmlToExcel.ObjectModel;

namespace XmlToExcelExample
{
    /// <summary>
    /// Lays out a worksheet with a table, a chart and a text, and shows what the helpers make of it.
    /// </summary>
    class Program
    {
        static void Main()
        {
            var sheet = new WorksheetInfo { WorksheetName = "Results" };

            var table = new GroupTableInfo();
            // The two columns span 2 and 1 cells, so the table is three cells wide.
            table.Columns.Add(new TableColumnInfo { CellCount = 2 });
            table.Columns.Add(new TableColumnInfo { CellCount = 1 });
            sheet.Elements.Add(table);

            // The chart is 8 columns wide and floated with a spacing of 1, so it follows the table
            // one column away.
            var chart = new ScatterXYChartInfo { Width = 8, IsFloated = true, FloatObjectSpacing = 1 };
            var series = new ChartSeries { Name = "Standards", IsFloated = true };
            // The X and Y data both run over rows 2 to 11, ten values each, and Y is in column 1.
            series.SeriesBoundary.SeriesXStartCellRow = 2;
            series.SeriesBoundary.SeriesXEndCellRow = 11;
            series.SeriesBoundary.SeriesYStartCellColumn = 1;
            series.SeriesBoundary.SeriesYStartCellRow = 2;
            series.SeriesBoundary.SeriesYEndCellColumn = 1;
            series.SeriesBoundary.SeriesYEndCellRow = 11;
            chart.ChartSeries.Add(series);
            sheet.Elements.Add(chart);

            // FloatObjectSpacing stays at 0 here, so nothing separates the text from the chart.
            sheet.Elements.Add(new TextInfo { IsFloated = true });

            Console.WriteLine("GetMaxColumn: {0}", HelperUtilities.GetMaxColumn(sheet));
            Console.WriteLine("Series X range: {0}", series.SeriesBoundary.SeriesXRange);
            Console.WriteLine("Series Y range: {0}", series.SeriesBoundary.SeriesYRange);

            // The cell's GetStyle hands out a copy, so the printed Number shows only what the
            // helper stored back through SetStyle.
            var cell = new Cell();
            HelperUtilities.SetExponentCellNumberStyle(cell);
            Console.WriteLine("Exponent style Number: {0}", cell.GetStyle().Number);

            Console.WriteLine("Parsed \"1.5E3\": {0}", HelperUtilities.TryParseNumericValue("1.5E3"));
        }
    }
}
