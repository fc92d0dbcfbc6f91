/*
 * Builds an XML report (an XDocument with a Report root) from a Results object and an
 * ExportConfig. The root holds, in order: a Fields group table, one group table per transform
 * output entry, one Table group table per configured table, and an optional Text element. Tables
 * nest types and plates, then groups within each pair, then one or more Row elements per group,
 * each made of fixed ID columns followed by data columns. Most parts are lazy LINQ or iterator
 * sequences that the XElement constructors enumerate while building, so every Results query and
 * any exception from one happens inside Export. Parts that return null are simply left out of the
 * document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MantaNet.MantaAccess;

namespace MantaNet
{
    /// <summary>
    /// Stateless helpers. Every method receives the Results and the relevant config section as
    /// arguments, and nothing is cached between calls.
    /// </summary>
    internal static class ReportXmlBuilder
    {

        /// <summary>
        /// The report name comes from the output path without its extension, so "run5.xml" gives
        /// "run5". This value replaces the OutputMainFilename field query. A null Fields section or
        /// an empty Text produces no element, because XElement ignores null content.
        /// </summary>
        internal static XDocument Export(ExportConfig exportConfig, string outputFilePath,Results ra)
        {
            return new XDocument(new XElement("Report", CreateFields(ra, exportConfig.Fields , Path.GetFileNameWithoutExtension(outputFilePath)), 
                                                        CreateTransformOutputs(ra, exportConfig.TransformOutputs), exportConfig.Table.Select(table => CreateTable(ra, table)),
                                                        CreateText(exportConfig.Text )));
        }

        /// <summary>
        /// Yields nothing when the array is null or empty. Entries whose All is not true are
        /// skipped. Each Expression entry yields its own GroupTable with Id "TransformExpression",
        /// so two such entries give two tables with the same Id. Any other type with All set throws
        /// NotImplementedException while the document is being built.
        /// </summary>
        private static IEnumerable<XElement> CreateTransformOutputs(Results ra, ExportConfigTransform[] exportConfigTransform)
        {
            if (exportConfigTransform != null && exportConfigTransform.Any())
            {
                foreach (ExportConfigTransform transform in exportConfigTransform)
                {
                    if (transform.All == true)
                    {
                        if (transform.Type == ExportConfigTransformType.Expression)
                        {
                            // Each output value becomes a single-column Row, in the order Results
                            // returns them.
                            yield return new XElement("GroupTable", new XAttribute("Id", "TransformExpression"),
                                                            ra.GetAllTransformOutputValuesOfType(transform.Type.ToString()).Select(output => new XElement("Row", new XElement("Col", Results.ExtractExpressionOutput(output)) )));
                        }
                        else
                            throw new NotImplementedException("Currently only Expression transform supported for TransformOutput");
                    }
                }
            }
            //else nothing to output
        }

        /// <summary>
        /// Each field becomes a two-column Row. The first column is the title followed by the
        /// separator, so Title "Operator" with Separator ":" gives "Operator:". The second column
        /// is the value resolved by ParseResult.
        /// </summary>
        private static XElement CreateFields(Results ra, ExportConfigFields exportConfigFields, string outputMainFilename)         
        {
            if (exportConfigFields == null)
            {
                return null;
            }
            return new XElement("GroupTable", new XAttribute("Id", "Fields"),
                                exportConfigFields.Field.Select(field =>
                                    new XElement("Row", new XElement("Col", field.Title + exportConfigFields.Separator), new XElement("Col", ParseResult(ra, field.Result, field.Matrix, outputMainFilename)))  ));

        }

        private static string ParseResult(Results ra, string resultQuery, int matrix, string outputMainFilename)
        {
            try
            {
                if (resultQuery == "OutputMainFilename")
                {
                    return outputMainFilename;
                }
                if (resultQuery.StartsWith("@"))
                {
                    return ra.GlpFieldValueByShortName(resultQuery.Remove(0, 1));
                }
                else
                {
                    // A matrix of 0 is treated as matrix 1, so an unset matrix number evaluates
                    // against the first matrix.
                    if (matrix == 0)
                    {
                        matrix = 1;
                    }
                    return ra.EvaluateToString(matrix, resultQuery);
                }
            }
            catch (Results.MantaAccessResultsException e)
            {
                return string.Format("[{0}]", e.Message);
            }
        }

        /// <summary>
        /// Builds one table: a ColumnSeparator attribute, an optional Header, then the rows for
        /// every listed sample type.
        /// </summary>
        private static XElement CreateTable(Results ra, ExportConfigTable mantaExportConfigTable)
        {
            // SampleTypes is split on commas only. Each piece, including any surrounding spaces,
            // is passed as-is to GetWellTypeIdFromName.
            var mantaListType = mantaExportConfigTable.SampleTypes.Split(',');
            // This Select is lazy, so the name-to-id lookup runs each time the ids are enumerated.
            // In Plate order that happens once per plate.
            var mantaListTypeIds = mantaListType.Select(type=>ra.GetWellTypeIdFromName(type));

             return new XElement("GroupTable", new XAttribute("Id", "Table"),
                                new XAttribute("ColumnSeparator",GetColumnSeparator(mantaExportConfigTable)),
                                CreateHeadings(ra,mantaExportConfigTable),
                                    CreateRowsForTypes(ra, mantaExportConfigTable, mantaListTypeIds));

        }

        /// <summary>
        /// An unspecified separator is written as "AutoSpacing". Otherwise the enum member name is
        /// written.
        /// </summary>
        private static string GetColumnSeparator(ExportConfigTable mantaExportConfigTable)
        {
            if (!mantaExportConfigTable.ColumnSeparatorSpecified)
                return "AutoSpacing";
            return mantaExportConfigTable.ColumnSeparator.ToString();
        }

        /// <summary>
        /// Row order defaults to Group when the config does not specify one.
        /// </summary>
        private static ExportConfigTableOrder GetExportConfigTableOrder(ExportConfigTable mantaExportConfigTable)
        {
            if (!mantaExportConfigTable.OrderSpecified)
                return ExportConfigTableOrder.Group;
            return mantaExportConfigTable.Order;
        }


        /// <summary>
        /// Yields one row sequence per type and plate pair; XElement flattens the nested sequences
        /// into the table. With types A and B on two plates, Group order gives A1, A2, B1, B2,
        /// while Plate order gives A1, B1, A2, B2. Plates are numbered from 1 up to NumPlatesRead
        /// inclusive.
        /// </summary>
        private static IEnumerable<IEnumerable<XElement>> CreateRowsForTypes(Results ra, ExportConfigTable mantaExportConfigTable,
                                                                            IEnumerable<int> typeIds)
        {
            ExportConfigTableOrder order = GetExportConfigTableOrder(mantaExportConfigTable);
            switch (order)
            {
                case ExportConfigTableOrder.Group:
                    foreach (int typeId in typeIds)
                    {
                        for (int plateNum = 1; plateNum <= ra.NumPlatesRead; plateNum++)
                        {
                            yield return CreateRowsForType(ra, mantaExportConfigTable, typeId, plateNum);
                        }
                    }
                    break;
                case ExportConfigTableOrder.Plate:
                    for (int plateNum = 1; plateNum <= ra.NumPlatesRead; plateNum++)
                    {
                        foreach (int typeId in typeIds)
                        {
                            yield return CreateRowsForType(ra, mantaExportConfigTable, typeId, plateNum);
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Local group numbers run from 1 to the number of groups of this type on this plate, so a
        /// count of zero yields no rows.
        /// </summary>
        private static IEnumerable<XElement> CreateRowsForType(Results ra, ExportConfigTable mantaExportConfigTable, int typeId, int plateNum)
        {
            int numGroupsOfType = ra.GetNumGroupsOfTypeOnPlate(plateNum, typeId);
            // Flagged groups are excluded unless the config explicitly sets IncludeFlaggedGroups.
            bool includeFlaggedGroups = mantaExportConfigTable.IncludeFlaggedGroupsSpecified ? mantaExportConfigTable.IncludeFlaggedGroups : false;
            for (int localGroupNum = 1; localGroupNum <= numGroupsOfType; localGroupNum++)
            {
                bool shouldOutputGroup = true;
                if (!includeFlaggedGroups)
                {
                    // When flagged groups are excluded, a group is written only if Results reports
                    // that at least one replicate in it was read.
                    shouldOutputGroup = ra.WereAnyReplicatesInGroupRead(plateNum, 1, typeId, localGroupNum);
                }

                if(shouldOutputGroup)
                {
                    foreach (XElement row in CreateRowForGroup(ra, mantaExportConfigTable, typeId, plateNum, localGroupNum))
                    {
                        yield return row;
                    }
                }
            }
        }

        /// <summary>
        /// The Format setting decides how many rows one group produces. Group gives one average
        /// row, and Replicates gives one row per position. ReplicatesThenAverage gives both, so a
        /// group with three positions yields four rows, the average last.
        /// </summary>
        private static IEnumerable<XElement> CreateRowForGroup(Results ra, ExportConfigTable mantaExportConfigTable,
                                                                    int typeId, int plateNum, int localGroupNum)
        {
            switch (mantaExportConfigTable.Format)
            {
                case ExportConfigTableFormat.Group:
                    yield return CreateColumnsForGroupAverageRow(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum);
                    break;
                case ExportConfigTableFormat.Replicates:
                    foreach (var position in ra.GetPositionsForGroup(plateNum, typeId, localGroupNum))
                    {
                        yield return CreateColumnsForGroupPosition(ra, mantaExportConfigTable, typeId, plateNum, localGroupNum, position);
                    }
                    break;
                case ExportConfigTableFormat.ReplicatesThenAverage:
                    foreach (var position in ra.GetPositionsForGroup(plateNum, typeId, localGroupNum))
                    {
                        yield return CreateColumnsForGroupPosition(ra, mantaExportConfigTable, typeId, plateNum, localGroupNum, position);
                    }
                    yield return CreateColumnsForGroupAverageRow(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A per-position row. The fixed columns get the real position, so the Position column
        /// shows that single well.
        /// </summary>
        private static XElement CreateColumnsForGroupPosition(Results ra, ExportConfigTable mantaExportConfigTable, 
                                                                int typeId, int plateNum, int localGroupNum, int position)
        {
            return new XElement("Row", CreateFixedCols(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum, position),
                                       CreateColsForPosition(ra, mantaExportConfigTable, position, plateNum));
        }

        /// <summary>
        /// An average row. CreateFixedCols is called without a position, so its default of -1 makes
        /// the Position column list every position in the group.
        /// </summary>
        private static XElement CreateColumnsForGroupAverageRow(Results ra, ExportConfigTable mantaExportConfigTable, int plateNum, int typeId, int localGroupNum)
        {
            return new XElement("Row", CreateFixedCols(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum),
                                        CreateAverageColsForGroup(ra, mantaExportConfigTable, typeId, localGroupNum, plateNum));
        }

        /// <summary>
        /// The fixed columns come in this order: sample ID, then position. The same two switches
        /// drive CreateHeadings, so header and row columns stay aligned.
        /// </summary>
        private static IEnumerable<XElement> CreateFixedCols(Results ra, ExportConfigTable mantaExportConfigTable, 
                                                                        int plateNum, int typeId, int localGroupNum, 
                                                                        int position = -1)
        {
            if (GetIncludeSampleIDsColumn(mantaExportConfigTable))
                yield return new XElement("Col", GetSampleIdAndSubstituteText(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum));
            if (GetIncludePositionIDsColumn(mantaExportConfigTable))
                yield return new XElement("Col", GetPositionText(ra, plateNum, typeId, localGroupNum, position));
        }

        private static string GetPositionText(Results ra, int plateNum, int typeId, int localGroupNum, int position)
        {
            // -1 marks a group-level row and gives the comma-separated positions of the group. Any
            // other value is reduced by one before being passed to GetPositionId.
            return position == -1 ? GetPositionId(ra, plateNum, typeId, localGroupNum) : ra.GetPositionId(position - 1);
        }

        private static string GetPositionId(Results ra, int plateNum, int typeId, int localGroupNum)
        {
            return ra.GetPositionsForGroupAsCsv(plateNum, typeId, localGroupNum);
        }

        /// <summary>
        /// Substitution uses exact, case-sensitive equality on the sample ID. With a substitute
        /// whose Original is "S1" and ReplaceWith is "Blank", sample "S1" is written as "Blank".
        /// Without a TextSubstitute list, the ID is returned unchanged.
        /// </summary>
        private static string GetSampleIdAndSubstituteText(Results ra, ExportConfigTable mantaExportConfigTable, int plateNum, int typeId, int localGroupNum)
        {
            var sampleId = ra.GetSampleIdByLocalGroupNumber(plateNum, typeId, localGroupNum);
            if (mantaExportConfigTable.TextSubstitute == null ) 
            {
                return sampleId;
            }
            IEnumerable<string> matchingText =
                mantaExportConfigTable.TextSubstitute.Where(text => sampleId == text.Original)
                    .Select(text => text.ReplaceWith);
            // The first matching entry wins. A match whose ReplaceWith is null also falls back to
            // the raw sample ID.
            string replaced = matchingText.FirstOrDefault();
            if (replaced == null)  //no matching substitution
            {
                return sampleId;
            }
            return replaced;
        }

        /// <summary>
        /// Rebuilds the column data for this plate on every call, so matrix lookups repeat for each
        /// average row.
        /// </summary>
        private static IEnumerable<XElement> CreateAverageColsForGroup(Results ra, ExportConfigTable mantaExportConfigTable, int typeId, int localGroupNum, int plateNum)
        {

            IEnumerable<DataForColumn> dataForColumn = GetDataForColumnsToOutput(ra, mantaExportConfigTable, plateNum);
            return dataForColumn.Select(col => new XElement("Col",  GetGroupDataForCol(ra, mantaExportConfigTable, typeId, localGroupNum, plateNum, col)));                 
        }

        /// <summary>
        /// Resolves one column for a single position. Matrix columns return that position's
        /// endpoint value. Text columns get their macros expanded for the group that owns the
        /// position. Transform-table columns are rejected with an exception that nothing in this
        /// class catches on this path.
        /// </summary>
        private static string GetResultForPosition(Results ra, ExportConfigTable mantaExportConfigTable, int position, DataForColumn col, int plateNum)
        {
            if (col.Matrix != null)
            {
                return ra.GetEndpointValueAsString(col.MatrixNum, col.Matrix, col.NumFormat, col.MatrixFlaggedReason, position, plateNum);
            }

            if (col.TransformTableDataDictionary!=null )
            {
                throw new Results.MantaAccessResultsException(
                    "Cannot use Column with TransformTableData with Format=ReplicatesThenAverage");
            }

            int typeId;
            int localGroupNum;
            // Type and group are recovered from the position itself, so {SampleID} resolves to
            // that position's sample.
            ra.GetTypeGroupForPosition(position, plateNum,out typeId, out localGroupNum);
            return ExpandTextMacros(ra, mantaExportConfigTable, typeId, localGroupNum, plateNum, col.Text, position);
        }

        /// <summary>
        /// Resolves one column for a group average row. Text columns are checked first, matrix
        /// columns give the group average, and transform columns look up a value by group.
        /// </summary>
        private static string GetGroupDataForCol(Results ra, ExportConfigTable mantaExportConfigTable, int typeId, int localGroupNum, int plateNum, DataForColumn col)
        {
            if (!string.IsNullOrEmpty(col.Text))
            {
                return ExpandTextMacros(ra, mantaExportConfigTable, typeId, localGroupNum, plateNum, col.Text);
            }
            if (col.Matrix != null)
            {
                return ra.GetAverageForGroupAsString(col.MatrixNum, col.Matrix, col.NumFormat, col.MatrixFlaggedReason,
                                                     plateNum, typeId, localGroupNum);
            }

            if (col.TransformTableDataDictionary == null)
            {
                // Reached only when the column has no text, no matrix and no dictionary.
                throw new InvalidProgramException();
            }
            // The transform dictionary is keyed by type id and global group number, so the local
            // number is converted first. A key missing from the dictionary throws
            // KeyNotFoundException.
            var globalGroupNum = ra.ConvertLocalGroupNumberToGlobal(plateNum, typeId, localGroupNum);
            return col.TransformTableDataDictionary[new Tuple<int, int>(typeId, globalGroupNum)];
        }

        /// <summary>
        /// Replaces every occurrence of each known placeholder. For example, "{Protocol} -
        /// {SampleID}" becomes the protocol name, a dash and the substituted sample ID. {Position}
        /// uses the same -1 rule as GetPositionText. {Results} is the results file name without its
        /// extension. Unknown braces are left as they are.
        /// </summary>
        private static string ExpandTextMacros(Results ra, ExportConfigTable mantaExportConfigTable, int typeId, int localGroupNum, int plateNum, string text, int position = -1)
        {
            if (text.Contains("{SampleID}"))
            {
                var sampleId = GetSampleIdAndSubstituteText(ra, mantaExportConfigTable, plateNum, typeId, localGroupNum);
                text = text.Replace("{SampleID}", sampleId);
            }

            if (text.Contains("{Position}"))
            {
                var positionText = GetPositionText(ra, plateNum, typeId, localGroupNum, position);
                text = text.Replace("{Position}", positionText);
            }
            if (text.Contains("{Protocol}"))
            {
                text = text.Replace("{Protocol}", ra.ProtocolName);
            }
            if (text.Contains("{Results}"))
            {
                var results = Path.GetFileNameWithoutExtension(ra.FileName);
                text = text.Replace("{Results}", results);
            }
            return text;
        }

        /// <summary>
        /// Per-position counterpart of CreateAverageColsForGroup. It also rebuilds the column data
        /// on each row.
        /// </summary>
        private static IEnumerable<XElement> CreateColsForPosition(Results ra, ExportConfigTable mantaExportConfigTable, 
                                                                            int position, int plateNum)
        {
            IEnumerable<DataForColumn> dataForColumn = GetDataForColumnsToOutput(ra, mantaExportConfigTable, plateNum);
            return dataForColumn.Select(col => new XElement("Col", GetResultForPosition(ra, mantaExportConfigTable, position, col, plateNum)));
        }

        /// <summary>
        /// Lazy projection, so each enumeration creates new DataForColumn objects and repeats any
        /// matrix or transform queries.
        /// </summary>
        private static IEnumerable<DataForColumn> GetDataForColumnsToOutput(Results ra, ExportConfigTable mantaExportConfigTable, int plateNum)
        {
            return mantaExportConfigTable.Columns.Select(col => CreateDataForColumn(ra, plateNum, col));
        }

        /// <summary>
        /// Precedence is transform table data, then matrix, then non-empty text. A column with none
        /// of these throws NotImplementedException while rows are being built.
        /// </summary>
        private static DataForColumn CreateDataForColumn(Results ra, int plateNum, ExportConfigTableColumn col)
        {
            if (col.TransformTableDataSpecified)
            {
                var dict = ra.GetTableDataDictionaryForTransform(col.TransformTableData, plateNum);
                return new DataForColumn(dict);
            }
            if (col.MatrixSpecified)
            {
                return new DataForColumn(ra, plateNum, col.Matrix);
            }
            if (!string.IsNullOrEmpty(col.Text))
            {
                return new DataForColumn(col.Text);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when headings are off, so no Header element is added.
        /// </summary>
        private static XElement CreateHeadings(Results ra, ExportConfigTable mantaExportConfigTable)
        {
            if (!mantaExportConfigTable.IncludeHeadings)
                return null;

            bool includeSampleIDsColumn = GetIncludeSampleIDsColumn(mantaExportConfigTable);
            bool includePositionIDsColumn = GetIncludePositionIDsColumn(mantaExportConfigTable);

            // Heading labels follow the same order as CreateFixedCols and then the configured
            // columns.
            return new XElement("Header",
                            includeSampleIDsColumn ? new XElement("Col", "Sample ID") : null,
                            includePositionIDsColumn ? new XElement("Col", "Position") : null,
                            GetColHeadings(ra, mantaExportConfigTable).Select(colHeader=>new XElement("Col", colHeader)) 
                );
        }

        /// <summary>
        /// Uses the same precedence as CreateDataForColumn so each heading sits above its data. A
        /// column with none of the three sources yields no heading.
        /// </summary>
        private static IEnumerable<string> GetColHeadings(Results ra, ExportConfigTable mantaExportConfigTable)
        {
            foreach (ExportConfigTableColumn col in mantaExportConfigTable.Columns)
            {
                if (col.TransformTableDataSpecified)
                {
                    yield return ra.GetConfiguredTransform(col.TransformTableData).Name;
                }
                else if (col.MatrixSpecified)
                {
                    yield return ra.GetMatrixName(col.Matrix);
                }
                else if (!string.IsNullOrEmpty(col.Text))
                {
                    yield return col.Text;    
                }
            }
        }

        /// <summary>
        /// Shared by CreateHeadings and CreateFixedCols, so both agree on whether the Sample ID
        /// column exists.
        /// </summary>
        private static bool GetIncludeSampleIDsColumn(this ExportConfigTable mantaExportConfigTable)
        {
            var include = true;//default for historic reasons - old CLF files will not have this
            if (mantaExportConfigTable.IncludeSampleIDsColumnSpecified)
            {
                include = mantaExportConfigTable.IncludeSampleIDsColumn;
            }
            return include;
        }

        /// <summary>
        /// Shared by CreateHeadings and CreateFixedCols. The position column is off unless the
        /// config turns it on.
        /// </summary>
        private static bool GetIncludePositionIDsColumn(this ExportConfigTable mantaExportConfigTable)
        {
            var include = false;//default for historic reasons - old CLF files will not have this
            if (mantaExportConfigTable.IncludePositionIDsColumnSpecified)
            {
                include = mantaExportConfigTable.IncludePositionIDsColumn;
            }
            return include;
        }

        /// <summary>
        /// Null or empty text returns null, so the Report gets no Text element.
        /// </summary>
        private static XElement CreateText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return new XElement("Text",
                                new XAttribute("ID", "Text"),
                                text);

        }

        /// <summary>
        /// Holds one column's source for one plate. Only the fields set by the chosen constructor
        /// are filled; the others keep their defaults of null or zero. Callers test Text, Matrix
        /// and TransformTableDataDictionary for null to find out which kind of column it is.
        /// </summary>
        private class DataForColumn
        {
            private readonly MATRIXDATALib.IEndpointWellData[] _matrix;
            private readonly MATRIXDATALib.INumFormat _numFormat;
            private readonly MATRIXDATALib.IMatrixSettings _matrixSettings;
            private readonly MATRIXDATALib.IMatrixFlaggedReason _matrixFlaggedReason;
            /// <summary>
            /// Keyed by type id and global group number, as used by GetGroupDataForCol.
            /// </summary>
            private readonly Dictionary<Tuple<int, int>, string> _transformTableDataDictionary;
            /// <summary>
            /// Zero for text and transform columns.
            /// </summary>
            private readonly int _matrixNum;
            private readonly string _text;

            internal int MatrixNum
            {
                get { return _matrixNum; }
            }

            internal MATRIXDATALib.IEndpointWellData[] Matrix
            {
                get { return _matrix; }
            }

            internal MATRIXDATALib.INumFormat NumFormat
            {
                get { return _numFormat; }
            }

            internal MATRIXDATALib.IMatrixSettings MatrixSettings
            {
                get { return _matrixSettings; }
            }

            internal MATRIXDATALib.IMatrixFlaggedReason MatrixFlaggedReason
            {
                get { return _matrixFlaggedReason; }
            }

            internal Dictionary<Tuple<int, int>, string> TransformTableDataDictionary
            {
                get { return _transformTableDataDictionary; }
            }

            public string Text
            {
                get { return _text; }
            }

            internal DataForColumn(string text)
            {
                _text = text;
            }

            /// <summary>
            /// Stores the matrix number with its endpoint data, number format, settings and flagged
            /// reason, which the Results value-formatting calls take together.
            /// </summary>
            internal DataForColumn(int matrixNum, MATRIXDATALib.IEndpointWellData[] matrix, MATRIXDATALib.INumFormat numFormat, MATRIXDATALib.IMatrixSettings matrixSettings, MATRIXDATALib.IMatrixFlaggedReason matrixFlaggedReason)
            {
                _matrixNum = matrixNum;
                _matrix = matrix;
                _numFormat = numFormat;
                _matrixSettings = matrixSettings;
                _matrixFlaggedReason = matrixFlaggedReason;
            }

            /// <summary>
            /// Fetches the endpoint data for one plate, plus the number format, settings and
            /// flagged reason for the matrix number.
            /// </summary>
            internal DataForColumn(Results results, int plateNum, int matrixNum)
                : this(matrixNum, results.GetEndpointMatrix(plateNum, matrixNum), results.GetNumFormatForMatrix(matrixNum),
                    results.GetMatrixSettingsForMatrix(matrixNum), results.GetMatrixFlaggedReasonForMatrix(matrixNum))
            {
            }

            /// <summary>
            /// Transform column. All matrix fields and the text stay null.
            /// </summary>
            internal DataForColumn(Dictionary<Tuple<int, int>, string> transformTableDataDictionary)
            {
                _transformTableDataDictionary = transformTableDataDictionary;
            }
        }
    }
}
