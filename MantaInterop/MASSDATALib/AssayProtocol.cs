using System.Runtime.InteropServices;

namespace MASSDATALib
{
    /// <summary>
    /// The assay protocol object.
    /// </summary>
    [ComImport()]
    [Guid("27DDDD0F-A11A-446D-85B0-B1D438AFEFC1")]
    public interface AssayProtocol : IAssayProtocol
    {
    }
}
