/*
 * Describes one block of matrix data: its reading type from the shared enums, a settable name, and
 * a read-only Wells value.
 */
using MANTAENUMSLib;
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("2BF13AB1-E097-11D4-845B-0050DAE00239")]
    public interface ICommonMatrixData
    {
        READINGTYPE Type
        {
            [DispId(5)]
            get;
            [DispId(5)]
            [param: In]
            set;
        }

        string Name
        {
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(7)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Struct marshalling unwraps a VARIANT, so the result's runtime type must be tested before
        /// casting.
        /// </summary>
        object Wells
        {
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
        }
    }
}
