using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    /// <summary>
    /// The template object.
    /// </summary>
    [ComImport()]
    [Guid("547A1486-7E4B-4559-973D-F63F13E680C1")]
    public interface Template : ITemplate
    {
    }
}
