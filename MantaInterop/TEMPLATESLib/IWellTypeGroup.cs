/*
 * Pairs read/write WellType and WellGroup integers, and the plain int typing puts no limit on
 * which values are passed.
 */
using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    [ComImport()]
    [Guid("F1E448BB-273E-11D4-834D-0050DAE00239")]
    public interface IWellTypeGroup
    {
        int WellType
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In]
            set;
        }
        int WellGroup
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }
    }
}
