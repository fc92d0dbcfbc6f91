/*
 * Produces text reasons for flagged matrix data from a native parser. PrepareParser takes the
 * template, transform manager, raw and calculated plate data and GLP data. EvaluateReason writes
 * its answer into a by-reference BStr, while EvaluateReasonForWell returns it directly.
 */
using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    [ComImport()]
    [Guid("DC2FDE4F-ECE7-4FD4-BF16-DFE2CFBFB58D")]
    public interface IMatrixFlaggedReason
    {
        /// <summary>
        /// pReason is ref, so the string passed in goes to native code and is replaced by what
        /// comes back.
        /// </summary>
        [DispId(4)]
        void EvaluateReason(
            [In] int lGroupNum,
            [In] int lGroupType,
            [In] int lzMatrixNum,
            [In] int lzPlateNum,
            [MarshalAs(UnmanagedType.BStr)] ref string pReason);

        /// <summary>
        /// Each argument must support the COM interface named in its MarshalAs, either IUnknown or
        /// IDispatch.
        /// </summary>
        [DispId(5)]
        void PrepareParser(
            [In, MarshalAs(UnmanagedType.IUnknown)] object spTemplate,
            [In, MarshalAs(UnmanagedType.IUnknown)] object spTransformManager,
            [In, MarshalAs(UnmanagedType.IDispatch)] object dispPlatesDataRaw,
            [In, MarshalAs(UnmanagedType.IDispatch)] object dispPlatesDataCalc,
            [In, MarshalAs(UnmanagedType.IDispatch)] object dispGLPData);

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(7)]
        string EvaluateReasonForWell(
             [In] int lzWellNum,
             [In] int lzMatrixNum,
             [In] int lzPlateNum);
    }
}
