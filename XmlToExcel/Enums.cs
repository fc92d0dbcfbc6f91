using System;

namespace XmlToExcel
{
    /// <summary>
    /// Options that change how a workbook is converted; combined as bit flags.
    /// </summary>
    [Flags]
    public enum ConvertFlags
    {
    }

    /// <summary>
    /// The file format a workbook is saved in.
    /// </summary>
    public enum FileSaveFormat
    {
    }
}
