/*
 * Gives well kinds fixed integer values 0 to 6, and these numbers must stay unchanged.
 */
using System.Runtime.InteropServices;

namespace TEMPLATESLib
{
    public enum DAZ_IWELLTYPE
    {
        DAZ_IWELLTYPE_UNUSED = 0,
        DAZ_IWELLTYPE_STANDARD = 1,
        DAZ_IWELLTYPE_CONTROL = 2,
        DAZ_IWELLTYPE_BLANK = 3,
        DAZ_IWELLTYPE_UNKNOWN = 4,
        DAZ_IWELLTYPE_SPIKE = 5,
        DAZ_IWELLTYPE_USER = 6
    }
}
