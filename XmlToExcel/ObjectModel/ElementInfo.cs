namespace XmlToExcel.ObjectModel
{
    /// <summary>
    /// One element of a worksheet; a floated element is placed to the right of the previous one,
    /// FloatObjectSpacing columns away.
    /// </summary>
    public class ElementInfo
    {
        bool isFloated;
        public bool IsFloated
        {
            get { return isFloated; }
            set { isFloated = value; }
        }

        int floatObjectSpacing;
        public int FloatObjectSpacing
        {
            get { return floatObjectSpacing; }
            set { floatObjectSpacing = value; }
        }
    }
}
