using System.Runtime.InteropServices;

namespace TRANSFORMSLib
{
    /// <summary>
    /// The configured transforms; items are ITransform, numbered from 1.
    /// </summary>
    [ComImport()]
    [Guid("4BF0B2B7-1905-424D-B0DB-40DBED7735AE")]
    public interface TransformCollection : ITransformCollection
    {
    }
}
