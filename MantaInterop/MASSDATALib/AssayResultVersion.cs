using System.Runtime.InteropServices;

namespace MASSDATALib
{
    /// <summary>
    /// One version of an assay's results, with its data and protocol.
    /// </summary>
    [ComImport()]
    [Guid("91F9F1C3-E6E3-4AFB-84F5-2567A08C2C39")]
    public interface AssayResultVersion
    {
        /// <summary>
        /// Raw plate data, a PlatesData.
        /// </summary>
        object RawData
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Calculated plate data, a PlatesData.
        /// </summary>
        object CalculatedData
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// GLP field values, late bound: NumFields, and Data indexed from 1.
        /// </summary>
        object GLPData
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// The protocol that this version was calculated with.
        /// </summary>
        AssayProtocol AssayProtocol
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
