using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    /// <summary>
    /// The well types known to a template.
    /// </summary>
    [ComImport()]
    [Guid("57E6F15A-68EC-4EDE-A25F-C634D531625B")]
    public interface WellTypesManager
    {
        /// <summary>
        /// The well types, late bound: GetByIndex(index) gives a WellType.
        /// </summary>
        dynamic WellTypes
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
