/*
 * Keeps a row and column position for the current X series and the current Y series.
 */
namespace XmlToExcel.ElementProcessors
{
    class SeriesContext
    {
        internal int CurrentSeriesXRow { get; set; }
        internal int CurrentSeriesXColumn { get; set; }

        internal int CurrentSeriesYRow { get; set; }
        internal int CurrentSeriesYColumn { get; set; }
    }
}
