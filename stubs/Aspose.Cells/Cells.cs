// Stand-in for the Aspose.Cells spreadsheet library, which needs a paid licence key: only the
// members that XmlToExcel.HelperUtilities calls. A cell keeps one style; GetStyle hands out a copy,
// so a change reaches the cell only through SetStyle.
namespace Aspose.Cells
{
    public enum TextAlignmentType
    {
        Left,
        Center,
        Right
    }

    public class Style
    {
        /// <summary>Excel's built-in number format index.</summary>
        public int Number { get; set; }
    }

    public class Cell
    {
        private Style style = new Style();

        public Style GetStyle()
        {
            return new Style { Number = style.Number };
        }

        public void SetStyle(Style style)
        {
            this.style = new Style { Number = style.Number };
        }
    }
}
