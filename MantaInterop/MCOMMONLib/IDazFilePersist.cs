/*
 * Loads a file into a native object and reports the outcome through LoadedOK and ShortFileName
 * instead of a return value.
 */
using System.Runtime.InteropServices;

namespace MCOMMONLib
{
    /// <summary>
    /// Declared IUnknown-only, so calls go through the vtable in declaration order and DispId is
    /// not used.
    /// </summary>
    [ComImport()]
    [Guid("B97D536E-22CC-11D5-8499-0050DAE00239")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDazFilePersist
    {
        [DispId(1)]
        void FileLoad(
            [In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);

        string ShortFileName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(4)]
            get;
        }

        bool LoadedOK
        {
            [DispId(8)]
            get;
        }
    }
}
