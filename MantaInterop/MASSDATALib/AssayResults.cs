using System.Runtime.InteropServices;

namespace MASSDATALib
{
    /// <summary>
    /// An assay results file: its versions of results.
    /// </summary>
    [ComImport()]
    [Guid("F648462E-487C-4C34-A1C1-0ACBC33EFD03")]
    public interface AssayResults
    {
        /// <summary>
        /// The version that the next calculation fills, an AssayResultVersion.
        /// </summary>
        object NextUncalculatedVersion
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// The most recently calculated version, an AssayResultVersion.
        /// </summary>
        object LatestCalculatedVersion
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
