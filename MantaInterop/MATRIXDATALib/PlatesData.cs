using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    /// <summary>
    /// The raw or calculated data of an assay result version.
    /// </summary>
    [ComImport()]
    [Guid("9ED93514-B74A-4D46-92AE-D9BF1D814612")]
    public interface PlatesData
    {
        /// <summary>
        /// One MatrixDataCollection per plate, enumerated in plate order.
        /// </summary>
        object Plates
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}
