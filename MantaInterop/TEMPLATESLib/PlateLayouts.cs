using System.Collections;
using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    /// <summary>
    /// Plate layouts of a template, enumerated as PlateLayout.
    /// </summary>
    [ComImport()]
    [Guid("0058B29A-0405-41A4-947A-58F841D0FC05")]
    public interface PlateLayouts : IEnumerable
    {
        /// <summary>
        /// Number of plate layouts.
        /// </summary>
        int Count
        {
            [DispId(1)]
            get;
        }

        /// <summary>
        /// The 1-based plate layout, a PlateLayout.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] object Index);
    }
}
