/*
 * Holds the mutable state that is carried through an export. This covers the current and largest
 * cell positions, the hidden-column and hidden-row counters, where the last chart object was
 * placed and how big it was, the last element's start row and end column, the element-set height
 * and the save format. Every property is a plain setter with no checks, so callers must keep the
 * values consistent with each other. Only the auto-fit row and column lists are guarded: they
 * refuse duplicate indices and hand out copies.
 */
using System;

using System.Collections.Generic;




namespace XmlToExcel
{
    class ExportContext
    {
        internal int CurrentCellRow { get; set; }
        internal int CurrentCellColumn { get; set; }

        internal int MaxCurrentCellRow { get; set; }
        internal int MaxCurrentCellColumn { get; set; }

        internal int HiddenColumnsCount { get; set; }
        internal int CurrentCellRowHidden { get; set; }
        internal int MaxCurrentCellRowHidden { get; set; }

        internal int ChartBaseRow { get; set; }
        internal int LastVisibleObjectBaseRow { get; set; }
        internal int LastVisibleChartObjectBaseColumn { get; set; }
        internal int LastVisibleChartObjectWidth { get; set; }
        internal int LastVisibleChartObjectHeight { get; set; }

        internal FileSaveFormat FileSaveFormat { get; set; }

        internal int LastElementStartRow { get; set; }
        internal int LastElementEndColumn { get; set; }

        internal int CurrentElementSetHeight { get; set; }

        private List<int> autoFitColumns = new List<int>();
        /// <summary>
        /// ToArray builds a new array on every read, so callers cannot change the stored list.
        /// Reading it repeatedly inside a loop allocates each time.
        /// </summary>
        internal int[] AutoFitColumns
        {
            get { return autoFitColumns.ToArray(); }
        }

        private List<int> autoFitRows = new List<int>();
        internal int[] AutoFitRows
        {
            get { return autoFitRows.ToArray(); }
        }

        internal void AddAutoFitColumn(int columnIndex)
        {
            // Only add the current column index to the list if it's not already present
            if (autoFitColumns.IndexOf(columnIndex) != -1)
                return;

            // IndexOf is a linear scan, so each add costs time in proportion to the list length.
            // Indices stay in the order they were first added.
            autoFitColumns.Add(columnIndex);
        }

        internal void AddAutoFitRow(int rowIndex)
        {
            // Only add the current row index ot the list if it's not already present
            if (autoFitRows.IndexOf(rowIndex) != -1)
                return;

            autoFitRows.Add(rowIndex);
        }
    }
}
