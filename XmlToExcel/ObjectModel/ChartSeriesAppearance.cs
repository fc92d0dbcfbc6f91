/*
 * Holds how a series is drawn: the marker kind, size and colour, plus whether a line is shown and
 * its colour, width and type. Colours are kept as strings. HelperUtilities.GetColourFromString can
 * turn such a string into a Color, reading values that start with '#' as HTML hex and any other
 * value as a named colour.
 */
namespace XmlToExcel.ObjectModel
{
    public class ChartSeriesAppearance
    {
        private ChartSeriesAppearanceMarker marker;

        /// <summary>
        /// Marker size is a uint, so a negative size cannot be stored.
        /// </summary>
        private uint markerSize;
        private string markerColour;

        private bool lineShow;
        private string lineColour;
        private double lineWidth;

        private ChartSeriesLineType lineType;

        public ChartSeriesLineType LineType
        {
            get { return lineType; }
            set { lineType = value; }
        }

        public ChartSeriesAppearanceMarker Marker
        {
            get { return marker; }
            set { marker = value; }
        }

        public uint MarkerSize
        {
            get { return markerSize; }
            set { markerSize = value; }
        }

        public string MarkerColour
        {
            get { return markerColour; }
            set { markerColour = value; }
        }

        public bool LineShow
        {
            get { return lineShow; }
            set { lineShow = value; }
        }

        public string LineColour
        {
            get { return lineColour; }
            set { lineColour = value; }
        }

        public double LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }
    }
}
