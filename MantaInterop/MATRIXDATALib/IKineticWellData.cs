/*
 * Gives a well the inherited statuses plus Cycles, a VARIANT whose contents must be checked before
 * casting.
 */
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("BC195208-E0B7-11D4-845B-0050DAE00239")]
    public interface IKineticWellData : IStatusesBase
    {
        object Cycles
        {
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}
