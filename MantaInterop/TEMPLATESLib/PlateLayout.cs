using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    /// <summary>
    /// The layout of one plate: which well type and group each position holds. Positions, group details and well indexes are 1-based.
    /// </summary>
    [ComImport()]
    [Guid("3B6F074B-37FC-4C1D-A6BE-590651F88658")]
    public interface PlateLayout
    {
        /// <summary>
        /// Number of positions on the plate.
        /// </summary>
        int Count
        {
            [DispId(1)]
            get;
        }

        /// <summary>
        /// The template that the layout belongs to (an ITemplate).
        /// </summary>
        object Template
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Number of groups on the plate, of all types.
        /// </summary>
        int DetailNumGroups
        {
            [DispId(3)]
            get;
        }

        /// <summary>
        /// The well type and group at a position.
        /// </summary>
        [DispId(0)]
        IWellTypeGroup Item([In] int lPosition);

        /// <summary>
        /// Number of wells in a group of a type.
        /// </summary>
        [IndexerName("DetailNumWellsInGroup")]
        int this[[In] int lType, [In] int lGroup]
        {
            [DispId(4)]
            get;
        }

        /// <summary>
        /// Number of groups of a type on the plate.
        /// </summary>
        [DispId(5)]
        int get_DetailGroupsOfWellType([In] int lType);

        /// <summary>
        /// Position of a group's i-th well.
        /// </summary>
        [DispId(6)]
        int get_DetailWellIndex([In] int lType, [In] int lGroup, [In] int lIndex);

        /// <summary>
        /// Group number at a position.
        /// </summary>
        [DispId(7)]
        int get_DetailWellGroup([In] int lPosition);

        /// <summary>
        /// Well type at a position.
        /// </summary>
        [DispId(8)]
        int get_DetailWellType([In] int lPosition);

        /// <summary>
        /// Well type of the i-th group.
        /// </summary>
        [DispId(9)]
        int get_DetailGroupType([In] int lIndex);

        /// <summary>
        /// Group number of the i-th group.
        /// </summary>
        [DispId(10)]
        int get_DetailGroupNumber([In] int lIndex);

        /// <summary>
        /// Lowest group number of a type on the plate, 0 when there is none.
        /// </summary>
        [DispId(11)]
        int get_DetailLowestGroupNumOfType([In] int lType);
    }
}
