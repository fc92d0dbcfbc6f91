/*
 * Reads plate template details from a native template: width, selected well types, plate layouts,
 * the layouts to read, a well-types manager and a sample ID looked up by group.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TEMPLATESLib

{
    [ComImport()]
    [Guid("7C6CDC73-1D0E-11D4-833B-0050DAE00239")]
    public interface ITemplate
    {
        int Width
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }

        /// <summary>
        /// Passed both ways as a VARIANT, so what is set or read back may be a wrapped array or
        /// scalar.
        /// </summary>
        object SelectedWellTypes
        {
            [DispId(14)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [DispId(14)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Marshalled as a typed interface pointer, unlike the untyped sub-objects around it.
        /// </summary>
        PlateLayouts PlateLayouts { [DispId(21)][return: MarshalAs(UnmanagedType.Interface)]get; }

        object PlateLayoutsToRead
        {
            [DispId(40)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        object WellTypesManager
        {
            [DispId(46)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
            [DispId(46)]
            [param: In]
             [param: MarshalAs(UnmanagedType.IUnknown)]
            set;
        }

        /// <summary>
        /// IndexerName exposes this as SampleIDByGroup; group type comes before group number, so
        /// swapping them queries another group.
        /// </summary>
        [IndexerName("SampleIDByGroup")]
        string this[[In] int lGroupType, [In] int lGroupNum]
        {
            [DispId(62)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
