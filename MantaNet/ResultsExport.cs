/*
 * Turns an assay results object into a plain-text export file, driven by an XML export
 * configuration. The public Export resolves the config path, deserializes it, wraps the results,
 * picks and prepares the output path, then hands off to the private Export. That method gets a
 * report document from ReportXmlBuilder and renders each /Report/GroupTable as a block of text,
 * either padded into aligned columns or joined with a comma or semicolon. Errors are shown in a
 * message box and returned as the method's string result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Dynamic;
using System.Windows.Forms;
using MADMINLib;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml;
using System.Diagnostics;
using GLPLib;
using MantaNet.Utility;
using MantaNet.MantaAccess;

namespace MantaNet
{
    [Guid("6291D98C-7FBD-4d08-8998-7C990CF29B20")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ResultsExport
    {
        /// <summary>
        /// Appended only to bare config names in GetExportConfigFilePath; a name that already has
        /// an extension is used as given.
        /// </summary>
        const string ExportConfigExtension = ".exportconfig";

        /// <summary>
        /// Cleared at the start of each Export call and set only after the file is written, so
        /// after a failure it is null.
        /// </summary>
        public string LastOutputFilePath
        {
            get;
            private set;
        }

        public bool UseNextUncalculatedVersion
        { get; set; }

        public ResultsExport()
        {
            UseNextUncalculatedVersion = true;
        }

        /// <summary>
        /// Returns an empty string on success and the exception message on failure, so callers
        /// check the returned text rather than catch. The config's OutputFilePath, OutputFolder and
        /// FileNameMacro can replace outputFilePath, and LastOutputFilePath reports the path
        /// actually written.
        /// </summary>
        public string Export(MASSDATALib.AssayResults assayResults, string exportConfigFilePath, string outputFilePath)
        {
            this.LastOutputFilePath = null;
            try
            {
                exportConfigFilePath = GetExportConfigFilePath(exportConfigFilePath);

                if (!File.Exists(exportConfigFilePath))
                {
                    throw new FileNotFoundException("Could not find exportconfig.xml file at " + exportConfigFilePath);
                }

                var exportConfig = FileHelpers.Deserialize<ExportConfig>(exportConfigFilePath);

                // The results are wrapped before the output path is chosen because the file-name
                // macro needs the protocol name.
                var ra = new Results(assayResults, this.UseNextUncalculatedVersion);
                outputFilePath = this.DetermineOutputFilePath(outputFilePath, exportConfig, ra.ProtocolName);
                // This deletes any existing file at the path, so an earlier export with the same
                // name is gone even if the export below then fails.
                CheckOutputFilePath(outputFilePath);

                this.Export(exportConfig, outputFilePath, ra);

                this.LastOutputFilePath = outputFilePath;
                if (exportConfig.AutoLaunch)
                {
                    System.Diagnostics.Process.Start(outputFilePath);
                }

                return "";
            }
            catch (Results.MantaAccessResultsException ex)
            {
                MessageBox.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ex.Message;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return ex.Message;
            }
        }

        /// <summary>
        /// A bare name is resolved the same way as in Export. If no file exists at the resolved
        /// path, the user may choose to open the user's ExportConfigs folder instead.
        /// </summary>
        public void LaunchEditor(string exportConfigFilePath)
        {
            if (string.IsNullOrEmpty(exportConfigFilePath))
            {
                MessageBox.Show("Please provide a config filename to launch.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            exportConfigFilePath = GetExportConfigFilePath(exportConfigFilePath);

            if (File.Exists(exportConfigFilePath))
            {
                System.Diagnostics.Process.Start(exportConfigFilePath);
            }
            else
            {
                if (MessageBox.Show("The specified file does not exist.  Press OK to view files in ExportConfigs folder.", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    System.Diagnostics.Process.Start(GetExportConfigFileFolder());
                }
            }
        }

        private string GetExportConfigFileFolder()
        {
            var mpaths = new MantaPaths();
            var configFolder = Path.Combine(mpaths.MyAssaysDir, @"ExportConfigs");
            return configFolder;
        }

        /// <summary>
        /// Only a name with neither directory nor extension is rewritten: "MyConfig" becomes
        /// MyAssaysDir\ExportConfigs\MyConfig.exportconfig, or the same name under InstalledDir
        /// when the first is absent. The fallback is returned whether or not it exists, leaving the
        /// check to callers. Inputs such as "report.xml" or "C:\cfg\a" come back unchanged.
        /// </summary>
        private static string GetExportConfigFilePath(string exportConfigFilePath)
        {
            string directory = Path.GetDirectoryName(exportConfigFilePath);
            string extension = Path.GetExtension(exportConfigFilePath);
            if (string.IsNullOrEmpty(directory) && string.IsNullOrEmpty(extension))
            {
                var mp = new MantaPaths();
                string configName = exportConfigFilePath;
                exportConfigFilePath = Path.Combine(mp.MyAssaysDir, @"ExportConfigs\" + configName) + ExportConfigExtension;
                if (!File.Exists(exportConfigFilePath))
                {
                    exportConfigFilePath = Path.Combine(mp.InstalledDir, @"ExportConfigs\" + configName) + ExportConfigExtension;
                }
            }
            return exportConfigFilePath;
        }

        static void Test(string outputFilePath, Results ra)
        {
            var result = ra.Evaluate(1, "Unknown1");
            var result2 = ra.Evaluate(2, "Unknown1");
            var result3 = ra.Evaluate(1, "Unknown1");
            var result4 = ra.Evaluate(1, "#1.m");
            var result5 = ra.Evaluate(1, "pcv([Standard1])");
            var sb = new StringBuilder();

            sb.AppendFormat("analist: {0}", ra.GlpFieldValueByShortName("Name"));
            sb.AppendLine();
            sb.AppendFormat("experiment nummer: {0}", ra.FileName);
            sb.AppendLine();
            sb.AppendFormat("{0}", ra.GetWellTypeIdFromName("blanfdk"));
            sb.AppendLine();
            sb.AppendFormat("{0}", ra.GetSampleIdByGlobalGroupNumber(5, 1));
            sb.AppendLine();

            foreach (int wtid in ra.GetSelectedWellTypesUsedOnAnyLayout())
            {
                sb.AppendLine(wtid.ToString());
            }

            sb.AppendLine();
            sb.AppendLine();

            foreach (int pos in ra.GetPositionsForGroup(1, 2, 1))
            {
                sb.AppendLine(pos.ToString());
            }

            var matrixId = 2;
            var endpointIndex = 1;
            var data = ra.GetEndpointMatrix(endpointIndex, matrixId);
            var grAvg = ra.GetAverageForGroup(data, endpointIndex, 2, 1);
            if (grAvg.Item1)
            {
                var numFormat = ra.GetNumFormatForMatrix(matrixId);
                sb.AppendFormat("{0}", numFormat.Format(grAvg.Item2));
            }

            File.WriteAllText(outputFilePath, sb.ToString());
        }

        /// <summary>
        /// Tables are rendered in document order, the first with a one-space column gap and later
        /// ones with three, each followed by a blank line. The whole text is then written to
        /// outputFilePath, replacing any content.
        /// </summary>
        private void Export(ExportConfig exportConfig, string outputFilePath, Results ra)
        {
            var xDoc = ReportXmlBuilder.Export(exportConfig, outputFilePath, ra);

            var tempFile = Path.ChangeExtension(Path.GetTempFileName(), "xml");
            xDoc.Save(tempFile);

            var groupTables = xDoc.XPathSelectElements("/Report/GroupTable");

            var roughOutput = new StringBuilder();
            int numTablesOutput = 0;
            foreach (var groupTable in groupTables)
            {
                int numSpacesBetweenColumns = numTablesOutput == 0 ? 1 : 3;
                this.OutputGroupTable(roughOutput, groupTable, false, numSpacesBetweenColumns);
                roughOutput.AppendLine();
                numTablesOutput++;
            }

            using (var writer = new StreamWriter(outputFilePath))
            {
                writer.Write(roughOutput.ToString());
            }

            // Removes the report's temp copy and the empty .tmp file that GetTempFileName created.
            File.Delete(tempFile);
            File.Delete(Path.ChangeExtension(tempFile, "tmp"));
        }

        /// <summary>
        /// Yields one width per column, lazily. A column with no row cells gives 0 through
        /// DefaultIfEmpty, and the header cell counts when it is longer: cells "1.2" and "10.25"
        /// under header "Conc" give 5. XPath positions are 1-based, hence colNumber starts at 1.
        /// When a header exists it must hold a Col for each of the numCols columns, because its
        /// Value is read directly.
        /// </summary>
        IEnumerable<int> GetMaxColSizes(XElement table, int numCols)
        {
            // Each width is the longest cell or header text in that column.
            bool hasHeader = table.XPathSelectElement("Header") != null;
            for (int colNumber = 1; colNumber <= numCols; colNumber++)
            {
                var data = GetAllColNStrings(table, colNumber);
                int max = data.Select(x => x.Length).DefaultIfEmpty().Max();
                if (hasHeader)
                {
                    string text = table.XPathSelectElement(string.Format("Header/Col[{0}]", colNumber)).Value;
                    int length = text.Length;
                    if (length > max)
                    {
                        max = length;
                    }
                }
                yield return max;
            }
        }

        IEnumerable<string> GetAllColNStrings(XElement table, int columnNumber)
        {
            // Row/Col[n] takes the n-th Col of each Row; rows with fewer cells contribute nothing.
            foreach (var x in table.XPathSelectElements(string.Format("Row/Col[{0}]", columnNumber)))
            {
                yield return x.Value;
            }
        }

        /// <summary>
        /// Cells are written in one flat pass, with a new line after every numColsInFirstRow cells.
        /// Every row must therefore have as many cells as the first, or later cells shift onto the
        /// wrong lines and columns. With isRightJustify, padding goes before each cell instead of
        /// after.
        /// </summary>
        private void OutputGroupTable(StringBuilder sb, XElement table, bool isRightJustify, int numSpacesBetweenColumns)
        {
            // A table with a header and no rows takes its column count from the header.
            int numColsInFirstRow = table.XPathSelectElements(table.Element("Row") != null ? "Row[1]/Col" : "Header/Col").Count();

            // Any value other than AutoSpacing, CSV or SSV ends in NotSupportedException below.
            var colSeparatorMethod = GetColumnSeparator(table);

            bool isAutoSpacing = colSeparatorMethod == "AutoSpacing";

            // calc max col widths only if AutoSpacing
            var maxColSizesArray = isAutoSpacing ? GetMaxColSizes(table, numColsInFirstRow).ToArray() : null;

            bool hasHeader = table.XPathSelectElement("Header") != null;

            bool isFixedSeparator = !isAutoSpacing;
            string separator = "";
            if (isFixedSeparator)
            {
                switch (colSeparatorMethod)
                {
                    case "CSV":
                        separator = ",";
                        break;
                    case "SSV":
                        separator = ";";
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }

            // Holds the zero-based column index passed to OutputTableCell; it counts across the
            // header and is then reset for the data cells.
            int row = 0;

            // output header row
            if (hasHeader)
            {
                var headerCells = table.XPathSelectElements("Header/Col");
                foreach (var headerCell in headerCells)
                {
                    // Header cells get row number 0, so a {RowNumber} placeholder in a header
                    // becomes "0".
                    OutputTableCell(sb, isRightJustify, numSpacesBetweenColumns,
                        isAutoSpacing, headerCell,
                        maxColSizesArray, row, numColsInFirstRow,
                        isFixedSeparator, separator, 0);
                    row++;
                }
                sb.AppendLine();
            }
            var cells = table.XPathSelectElements("Row/Col");

            row = 0;
            // Data rows are numbered from 1 for the {RowNumber} placeholder.
            int rowNum = 1;

            foreach (var cell in cells)
            {
                OutputTableCell(sb, isRightJustify, numSpacesBetweenColumns, 
                    isAutoSpacing, cell,
                    maxColSizesArray, row, numColsInFirstRow, 
                    isFixedSeparator, separator, rowNum);
                row++;
                // With 3 columns, cells 1 to 3 form row 1 and the fourth cell starts row 2.
                if (row == numColsInFirstRow)
                {
                    sb.AppendLine();
                    row = 0;
                    rowNum++;
                }
            }
        }

        string GetColumnSeparator(XElement table)
        {
            return table.Attribute("ColumnSeparator") == null ? "AutoSpacing" : table.Attribute("ColumnSeparator").Value;
        }


        void OutputTableCell(StringBuilder sb, bool isRightJustify, int numSpacesBetweenColumns, bool isAutoSpacing,
                XElement item, int[] colWidths, int col, int numColsInFirstRow,
                bool isFixedSeparator, string separator,
                int rowNum)
        {
            string data = item.Value;
            data = data.Replace("{RowNumber}", rowNum.ToString());
            if (isAutoSpacing)
            {
                OutputTableCellAutoSpacing(sb, isRightJustify, numSpacesBetweenColumns, data, colWidths, col, numColsInFirstRow);
            }
            else if (isFixedSeparator)
            {
                OutputTableCellWithSeparator(sb, separator, data, col, numColsInFirstRow);
            }
            else throw new InvalidProgramException();
        }

        /// <summary>
        /// The separator follows each cell except the last column, so a 3-column row becomes
        /// "a,b,c" with no trailing comma. Cell text is written unchanged, without quoting.
        /// </summary>
        void OutputTableCellWithSeparator(StringBuilder sb, string separator, string data, int col, int numColsInFirstRow)
        {
            sb.Append(data);
            if (col < numColsInFirstRow - 1)
            {
                sb.Append(separator);
            }
        }

        /// <summary>
        /// Pads each cell to its column width plus the gap: width 5, gap 3 and "1.2" (length 3)
        /// give 5 spaces. Left-justified cells are padded after, except the last column, which gets
        /// no trailing spaces. Right-justified cells are padded before, the last column included.
        /// </summary>
        static void OutputTableCellAutoSpacing(StringBuilder sb, bool isRightJustify, int numSpacesBetweenColumns, string data, int[] colWidths, int col, int numColsInFirstRow)
        {
            int length = data.Length;
            int extraSpaces = colWidths[col] + numSpacesBetweenColumns - length;
            if (isRightJustify)
            {
                AppendSpaces(sb, extraSpaces);
            }
            sb.Append(data);
            if (!isRightJustify && col < numColsInFirstRow - 1)
            {
                AppendSpaces(sb, extraSpaces);
            }
        }

        /// <summary>
        /// A zero or negative count appends nothing.
        /// </summary>
        static void AppendSpaces(StringBuilder sb, int numSpacesToAdd)
        {
            while (numSpacesToAdd > 0)
            {
                sb.Append(" ");
                numSpacesToAdd--;
            }
        }

        private static void TransformXslt(string outputFilePath, XDocument xDoc, string xslFilePath)
        {
            XmlReader xmlReader = xDoc.Root.CreateReader();
            XPathDocument dataDoc = new XPathDocument(xmlReader);
            XslTransform xslt = new XslTransform();
            xslt.Load(xslFilePath);
            using (XmlTextWriter writer = new XmlTextWriter(outputFilePath, null))
            {
                xslt.Transform(dataDoc, null, writer);
            }
        }

        /// <summary>
        /// The config's OutputFilePath replaces the passed path, and its OutputFolder replaces that
        /// path's directory. With the DDMMYYYY_nPROTOCOLNAME.txt macro the passed file name is
        /// dropped: for protocol "Assay" it tries date_1Assay.txt, then date_2Assay.txt and so on
        /// until a name is free. Otherwise the chosen path's file name is kept in the chosen
        /// folder.
        /// </summary>
        private string DetermineOutputFilePath(string outputFilePath, ExportConfig exportConfig, string protocolName)
        {
            if (!string.IsNullOrEmpty(exportConfig.OutputFilePath))
            {
                outputFilePath = exportConfig.OutputFilePath;
            }

            var folder = Path.GetDirectoryName(outputFilePath);

            if (!string.IsNullOrEmpty(exportConfig.OutputFolder))
            {
                folder = exportConfig.OutputFolder;
            }

            // generate file name using macro
            if (exportConfig.FileNameMacro == "DDMMYYYY_nPROTOCOLNAME.txt")
            {
                string ddMMyyyy = DateTime.Now.ToString("ddMMyyyy");
                int n = 1;
                string calcOutputFile;
                string tmpOutputFile;
                do
                {
                    tmpOutputFile = string.Format("{0}_{1}{2}.txt", ddMMyyyy, n, protocolName);
                    calcOutputFile = Path.Combine(folder, tmpOutputFile);
                    n++;
                } while (File.Exists(calcOutputFile));
                return calcOutputFile;                
            }
            else
                return Path.Combine(folder, Path.GetFileName(outputFilePath));
        }

        /// <summary>
        /// Order matters here. The existing file is removed first because CanCreate reports false
        /// for any file that already exists. The directory is created before the probe so that a
        /// missing folder does not read as a permission failure.
        /// </summary>
        private static void CheckOutputFilePath(string outputFilePath)
        {
            FileHelpers.ZapFile(outputFilePath);
            FileHelpers.EnsureDirectoryExistsForFilePath(outputFilePath);
            if (!FileHelpers.CanCreate(outputFilePath))
            {
                throw new FileNotFoundException(string.Format("File could not be exported to {0}.  Check that you have permission to create files in this location.", outputFilePath));
            }
        }
    }
}
