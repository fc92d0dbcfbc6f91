using System.Runtime.InteropServices;

namespace MATRIXDATALib
{
    /// <summary>
    /// The matrices of one plate; items are ICommonMatrixData, numbered from 1.
    /// </summary>
    [ComImport()]
    [Guid("B93B1DF0-1338-459E-8A36-19F3270D1F51")]
    public interface MatrixDataCollection : IMatrixDataCollection
    {
    }
}
