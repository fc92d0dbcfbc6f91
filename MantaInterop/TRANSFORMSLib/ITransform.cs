/*
 * Exposes a native transform: a read-only name, a read/write Results string, a column count and a
 * string table addressed by plate, column and row.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace TRANSFORMSLib
{
    [ComImport()]
    [Guid("42A63B15-EC93-11D4-846C-0050DAE00239")]
    public interface ITransform
    {
        string Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1)]
            get;
        }

        string Results
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(13)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [DispId(13)]
            set;
        }

        int TableColumnsNum
        {
            [DispId(28)]
            get;
        }

        /// <summary>
        /// Named TableData for COM; arguments run plate, column, then row, and TableColumnsNum
        /// gives the column bound.
        /// </summary>
        [IndexerName("TableData")]
        string this[[In] int lPlateNum, [In] int lColNum, [In] int lRowNum]
        {
            [DispId(30)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
