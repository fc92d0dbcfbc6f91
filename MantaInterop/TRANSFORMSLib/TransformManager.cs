using TEMPLATESLib;
using System.Runtime.InteropServices;

namespace TRANSFORMSLib
{
    /// <summary>
    /// The transforms of a protocol and their template.
    /// </summary>
    [ComImport()]
    [Guid("136B9F13-A62A-4FD0-B425-4BE8B89864E7")]
    public interface TransformManager
    {
        /// <summary>
        /// The transforms configured in the protocol.
        /// </summary>
        TransformCollection Configured
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The template that the transforms work on.
        /// </summary>
        Template Template
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
