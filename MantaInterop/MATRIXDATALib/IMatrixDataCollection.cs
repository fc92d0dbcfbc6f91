/*
 * Wraps a native collection that supports foreach through IEnumerable and also offers indexed
 * lookup and a Count.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("2BF13AB5-E097-11D4-845B-0050DAE00239")]
    [DefaultMember("Item")]
    
    public interface IMatrixDataCollection : IEnumerable
    {
        /// <summary>
        /// DispId 0 makes Item the default member, and its VARIANT key is interpreted by the native
        /// object.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Item([In, MarshalAs(UnmanagedType.Struct)] object ElementNo);

        int Count
        {
            [DispId(1)]
            get;
        }
    }
}
