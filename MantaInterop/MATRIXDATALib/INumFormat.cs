/*
 * Turns a double into text by calling the native Format method, which returns a BStr.
 */
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("6f861e0f-ebf3-4885-a428-620017a963b6")]
    public interface INumFormat
    {
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Format([In] double d);
    }
}
