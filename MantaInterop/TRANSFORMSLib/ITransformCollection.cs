/*
 * Enumerates native transform objects and fetches one by a VARIANT key through the default Item
 * member.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TRANSFORMSLib
{
    [ComImport()]
    [Guid("563ADD49-F76D-11D4-847B-0050DAE00239")]
    [DefaultMember("Item")]
    public interface ITransformCollection : IEnumerable
    {
        /// <summary>
        /// The VARIANT-wrapped result needs a cast before its members can be used.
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
