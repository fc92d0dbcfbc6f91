/*
 * Holds four read/write status values that the endpoint and kinetic well interfaces inherit.
 */
using MANTAENUMSLib;
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("C9421E9A-E0CA-11D4-845B-0050DAE00239")]
    public interface IStatusesBase
    {
        /// <summary>
        /// Each status crosses COM as the int behind its enum, so native code can return numbers
        /// with no named member, and switch statements need a default case.
        /// </summary>
        READSTATUS ReadStatus
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In]
            set;
        }

        CALCULATEDSTATUS CalculatedStatus
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }

        USERSTATUS UserStatus
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: In]
            set;
        }

        AUTOFLAGSTATUS AutoFlagStatus
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: In]
            set;
        }
    }
}
