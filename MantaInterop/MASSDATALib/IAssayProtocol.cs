/*
 * Binds a native assay protocol COM object by its interface ID and exposes a BStr name, three
 * late-bound sub-objects and a UseGLP flag. As with any ComImport interface, the order of members
 * decides which native slot each call reaches, so they must not be reordered.
 */
using System.Runtime.InteropServices;

namespace MASSDATALib
{
    [Guid("F2EB7DAD-22C5-11D5-8499-0050DAE00239"), ComImport()]
    public interface IAssayProtocol
    {
        string Name
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Comes back as a late-bound IDispatch reference, so callers must cast or query it before
        /// use.
        /// </summary>
        object TransformManager
        {
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        object MatrixSettings
        {
            [DispId(46)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        object GLP
        {
            [DispId(48)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [DispId(48)]
            [param: In]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// Uses the default COM Boolean marshalling, so the native side sees a VARIANT_BOOL rather
        /// than a C int.
        /// </summary>
        bool UseGLP
        {
            [DispId(49)]
            get;
            [DispId(49)]
            [param: In]
            set;
        }
    }
}
