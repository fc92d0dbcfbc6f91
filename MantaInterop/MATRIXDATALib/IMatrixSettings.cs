using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    /// <summary>
    /// Settings of one matrix; the same object answers INumFormat and IMatrixFlaggedReason.
    /// </summary>
    [ComImport()]
    [Guid("F28B3177-1FC1-454A-BFA8-EB7B07646B3C")]
    public interface IMatrixSettings
    {
    }
}
