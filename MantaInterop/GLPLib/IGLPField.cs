using System.Runtime.InteropServices;

namespace GLPLib
{
    /// <summary>
    /// One GLP field defined in a protocol.
    /// </summary>
    [ComImport()]
    [Guid("2473F714-B7CE-4F0C-9B35-4DFD686BA8A5")]
    public interface IGLPField
    {
        /// <summary>
        /// Short name by which exports refer to the field.
        /// </summary>
        string ShortName
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
