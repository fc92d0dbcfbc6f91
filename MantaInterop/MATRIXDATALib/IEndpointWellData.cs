/*
 * Adds one read/write double Reading to the four status fields inherited from IStatusesBase.
 */
using System.Runtime.InteropServices;


namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("BC195201-E0B7-11D4-845B-0050DAE00239")]
    public interface IEndpointWellData : IStatusesBase
    {
        double Reading
        {
            [DispId(10)]
            get;
            [DispId(10)]
            [param: In]
            set;
        }
    }
}
