using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    /// <summary>
    /// A well type (a sample type) with its name and inherent kind.
    /// </summary>
    [ComImport()]
    [Guid("CE13813D-8CB7-495C-B5B6-0352D098AEB4")]
    public interface WellType
    {
        /// <summary>
        /// Type id used by plate layouts.
        /// </summary>
        int Index
        {
            [DispId(1)]
            get;
        }

        string Name
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        DAZ_IWELLTYPE InherentWellType
        {
            [DispId(3)]
            get;
        }
    }
}
