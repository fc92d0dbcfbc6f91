/*
 * Wraps one version of an assay's results, along with its protocol, template, well types and
 * configured transforms, and answers queries by plate, matrix, well type, group and well position.
 * The constructor picks the result version and derives the protocol, transform manager, template
 * and well-type manager from it, so every later query reads the same data. Group queries turn a
 * local group number into a global one through a plate layout, get the group's well positions,
 * then fetch the well data from the matrix data that GetCommonMatrixData finds across raw and then
 * calculated plates. Status checks decide whether a reading was read and whether it counts in
 * calculations, and the averaging and formatting methods build on them, falling back to a
 * flagged-reason text or "[NA]". Expressions run through one lazily built Parser that is shared by
 * all calls. Plate, matrix, group and well numbers are 1-based here and are converted to 0-based
 * where a collection or flagged-reason call needs it.
 */
namespace MantaNet.MantaAccess
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Xml.Linq;
    using MantaNet.Utility.LinqExtensions;
    using GLPLib;
    using MANTAENUMSLib;
    using MASSDATALib;
    using MATRIXDATALib;
    using MCOMMONLib;
    using MPARSELib;
    using TEMPLATESLib;
    using TRANSFORMSLib;

// ReSharper disable once InconsistentNaming because StyleCop
    public class Results
    {
        public string LoadedArsFilePath { get; set; }

        /// <summary>
        /// Null until the Parser property first builds it; after that the same instance is reused,
        /// so settings such as DefaultMatrix carry over from one Evaluate call to the next.
        /// </summary>
        private Parser parser;
        /// <summary>
        /// Set once in the constructor. It supplies the RawData, CalculatedData and GLPData that
        /// every lookup, the parser and the flagged-reason evaluation read.
        /// </summary>
        private readonly AssayResultVersion assayResultsVersionToUse;
        /// <summary>
        /// Protocol of the chosen result version. It provides MatrixSettings, the GLP definition,
        /// the name and the transform manager.
        /// </summary>
        private readonly IAssayProtocol assayProtocolVersionToUse;

        protected WellTypesManager WellTypesManager { get; private set; }

        protected Template Template { get; private set; }

        protected TransformManager TransformManager { get; private set; }

        /// <summary>
        /// Count of PlateLayoutsToRead, taken once at construction.
        /// </summary>
        internal int NumPlatesRead { get; private set; }

        internal string FileName { get; private set; }

        internal string ProtocolName { get; private set; }

        /// <summary>
        /// Enumerates the configured transforms through dynamic and yields the Results string of
        /// each one whose Name equals the given type exactly (ordinal, case-sensitive comparison).
        /// Matches come in collection order; if none match, the sequence is empty.
        /// </summary>
        internal IEnumerable<string> GetAllTransformOutputsOfType(string type)
        {
            dynamic configuredTransforms = TransformManager.Configured;

            foreach (ITransform transform in configuredTransforms)
            {
                if (transform.Name == type)
                {
                    yield return transform.Results;
                }
            }
        }

        /// <summary>
        /// Each transform's Results is taken as an XML fragment. Only its text content is yielded,
        /// which is what the existing comment describes.
        /// </summary>
        internal IEnumerable<string> GetAllTransformOutputValuesOfType(string type)
        {
            // "<xml>...</xml>'.  Extract just the '...'
            foreach (var output in this.GetAllTransformOutputsOfType(type))
            {
                // XElement.Parse needs well-formed XML with a single root, otherwise it throws
                // XmlException. Value joins the text of all descendant nodes.
                var elem = XElement.Parse(output);
                yield return elem.Value;
            }
        }

        /// <summary>Extract the output from an expression</summary>
        internal static string ExtractExpressionOutput(string output)
        {
            // Both replacements are literal and case-sensitive. If an output is wrapped in exactly
            // this opening table markup and the closing tags below, only the inner text is left,
            // for example "<table ...><tr><td>1.23</td></tr></table>" gives "1.23". Output with
            // any other markup is left as it is.
            string extractedOutput = output.Replace(@"<table border=1 cellspacing=0 cellpadding=0 style='border-collapse:collapse; border:none;mso-border-top-alt:solid black 1.5pt;mso-border-bottom-alt:solid black 1.5pt;mso-padding-alt:0pt 5.4pt 0pt 5.4pt'><tr><td>", @"");
            extractedOutput = extractedOutput.Replace(@"</td></tr></table>", @"");
            return extractedOutput;
        }

        /// <summary>
        /// An iterator, so the transform lookup and the column checks run only when enumeration
        /// starts, not when the method is called. It then yields one table cell per group on the
        /// plate, in increasing group order, from the transform indexer [plate, column, group].
        /// </summary>
        internal IEnumerable<string> GetTableDataForTransform(int transformNum, int plateNum, int tableDataColNum)
        {
            var transform = GetConfiguredTransform(transformNum);
            if (transform.TableColumnsNum == 0)
            {
                throw new MantaAccessResultsException(string.Format("Transform number {0} does produce contain any TableData", transformNum));
            }
            // Columns up to TableColumnsNum inclusive pass. For example, with 3 columns, column 3
            // is accepted and column 4 throws.
            if (tableDataColNum > transform.TableColumnsNum)
            {
                throw new MantaAccessResultsException(string.Format("Transform number {0} contains only {1} columns of TableData.  Parameter is out of range.", transformNum, transform.TableColumnsNum));
            }

            // The group count comes from the layout that uses local numbering, not from
            // PlateLayoutsToRead.
            var platelayout = GetPlateLayoutWithLocalNumbering(plateNum);
            var numGroups = platelayout.DetailNumGroups;

            // enumerate in increasing groupNum order
            for (int groupNum = 1; groupNum <= numGroups; ++groupNum)
            {
                yield return transform[plateNum, tableDataColNum, groupNum];
            }
        }

        /// <summary>
        /// Keys each table cell by (well type id, global group number). For detail group i, the
        /// local-numbering layout gives the type and the local group number, and
        /// ConvertLocalGroupNumberToGlobal turns that into a global number. Example: detail group i
        /// is local group 2 of type 3, and type 3's lowest group on the plate is 5, so the key is
        /// (3, 6). Dictionary.Add throws ArgumentException if two detail groups map to the same
        /// key.
        /// </summary>
        internal Dictionary<Tuple<int, int>, string> GetTableDataDictionaryForTransform(int transformNum, int plateNum, int tableDataColNum = 1)
        {
            // TableData is stored in globalNum order, even if the PlateLayout is using local numbering
            var tableData = GetTableDataForTransform(transformNum, plateNum, tableDataColNum).ToList();
            // The list was filled with one entry per DetailNumGroups of the same layout, so this
            // count equals that group count.
            var numGroups = tableData.Count;
            var ret = new Dictionary<Tuple<int, int>, string>();

            var platelayout = GetPlateLayoutWithLocalNumbering(plateNum);
            for (int tableStringIndex = 1; tableStringIndex <= numGroups; ++tableStringIndex)
            {
                var typeId = platelayout.get_DetailGroupType(tableStringIndex);
                var localGroupId = platelayout.get_DetailGroupNumber(tableStringIndex);
                var globalGroupId = ConvertLocalGroupNumberToGlobal(plateNum, typeId, localGroupId);
                // tableStringIndex is 1-based for the layout calls, but the list is 0-based, hence
                // the -1.
                ret.Add(new Tuple<int, int>(typeId, globalGroupId), tableData[tableStringIndex - 1]);
            }
            return ret;
        }

        /// <summary>
        /// On success the value is formatted with the matrix's number format from MatrixSettings.
        /// On failure a bracketed message that contains the expression is returned, not an
        /// exception.
        /// </summary>
        public string EvaluateToString(int matrix, string expression)
        {
            Tuple<bool, double> evaluated = this.Evaluate(matrix, expression);
            if (evaluated.Item1)
            {
                var numFormat = this.GetNumFormatForMatrix(matrix);
                return string.Format("{0}", numFormat.Format(evaluated.Item2));
            }

            return string.Format("[Could not evaluate: {0}]", expression);
        }

        /// <summary>
        /// Sets DefaultMatrix on the shared cached parser before parsing, and that setting stays in
        /// place for later users of the parser. When parsing fails, Item2 holds whatever value the
        /// parser wrote to the out parameter, so callers should check Item1 first.
        /// </summary>
        public Tuple<bool, double> Evaluate(int matrix, string expression)
        {
            var parser = this.Parser;
            parser.DefaultMatrix = matrix;
            double rawval;
            bool success = parser.Parse(expression, out rawval);
            return new Tuple<bool, double>(success, rawval);
        }

        /// <summary>
        /// Success gives an empty message and the value. Failure gives the cached parser's
        /// ErrorMessage, read right after the failed Parse, together with NaN.
        /// </summary>
        public Tuple<string, double> EvaluateWithErrorMessage(int matrix, string expression)
        {
            Tuple<bool, double> evaluated = this.Evaluate(matrix, expression);
            if (evaluated.Item1)
            {
                return new Tuple<string, double>("", evaluated.Item2);
            }
            return new Tuple<string, double>(this.Parser.ErrorMessage, double.NaN);
        }

        /// <summary>
        /// Built on first access. It is wired to the chosen version's raw and calculated data, the
        /// template and the configured transforms, and starts on matrix 1 and plate 1 with no well
        /// association. Later accesses return the same object with whatever state earlier callers
        /// left on it.
        /// </summary>
        internal Parser Parser
        {
            get
            {
                if (this.parser == null)
                {
                    var newParser = new Parser();

                    // Base object instances
                    newParser.RawData = this.assayResultsVersionToUse.RawData;
                    newParser.CalcData = this.assayResultsVersionToUse.CalculatedData;
                    newParser.Template = this.Template;
                    newParser.Transforms = this.TransformManager.Configured;

                    // Other basic attributes
                    newParser.NumAvailableTransforms = this.TransformManager.Configured.Count;
                    newParser.DefaultMatrix = 1;
                    newParser.DefaultPlate = 1;
                    newParser.PlateNum = 1;
                    newParser.WellAssociated = false;

                    this.parser = newParser;
                }
                return this.parser;
            }
        }

        /// <summary>
        /// Returns the cached field without building it, so it returns null until the Parser
        /// property has been read. It is a separate overload from
        /// PrepareParser(IMatrixFlaggedReason).
        /// </summary>
        private Parser PrepareParser()
        {
            return this.parser;
        }

        private class EndpointResult
        {
            private bool isFlagged;
            private double value;
        }

        private class EndpointMatrix
        {
        }

        private class EndpointPlate
        {
        }

        /// <summary>
        /// Loads the whole matrix and returns the raw Reading at the 1-based well, with no status
        /// check, so a flagged well still returns its reading. If the well is out of range,
        /// ElementAt throws ArgumentOutOfRangeException.
        /// </summary>
        internal double GetEndpointValueSingle(int plate, int matrix, int well)
        {
            CheckParams(plate, matrix);
            IEndpointWellData[] endpointMatrix = this.GetEndpointWellData(plate, matrix).ToArray();
            return endpointMatrix.ElementAt(well - 1).Reading;
        }

        /// <summary>
        /// Checks only the lower bound. An index past the end of the matrix fails when the array is
        /// indexed.
        /// </summary>
        internal void CheckWellIsOneBased(int well)
        {
            if (well < 1)
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Item1 says whether the well counts in calculations (see IncludeInCalculation). The
        /// Reading is returned even when Item1 is false, so callers must check Item1 before using
        /// the value.
        /// </summary>
        internal Tuple<bool, double> GetEndpointValue(IEndpointWellData[] matrix, int well)
        {
            if (matrix == null)
            {
                throw new ArgumentNullException();
            }

            var endpoint = GetEndpoint(matrix, well);
            return new Tuple<bool, double>(this.IncludeInCalculation(endpoint), endpoint.Reading);
        }

        private IEndpointWellData GetEndpoint(IEndpointWellData[] matrix, int well)
        {
            return this.GetWellDataFromMatrix(matrix, well);
        }

        private IKineticWellData GetKinetic(IKineticWellData[] matrix, int well)
        {
            return this.GetWellDataFromMatrix(matrix, well);
        }

        /// <summary>
        /// Shared by the endpoint and kinetic lookups. It maps a 1-based well to the array index,
        /// so well 1 reads matrix[0].
        /// </summary>
        private T GetWellDataFromMatrix<T>(T[] matrix, int well)
            where T : class
        {
            if (matrix == null)
            {
                throw new ArgumentNullException();
            }

            this.CheckWellIsOneBased(well);
            return matrix[well - 1];
        }

        /// <summary>
        /// Positions come from the plate layout for the group. A null entry, which the 'as' casts
        /// in the well-data enumerators produce for elements of another type, throws
        /// InvalidProgramException. Only wells whose ReadStatus is OK are yielded.
        /// </summary>
        internal IEnumerable<double> GetAllReadResultsForGroup(IEndpointWellData[] matrix, int plateNum, int type, int localGroupNum)
        {
            foreach (var pos in this.GetPositionsForGroup(plateNum, type, localGroupNum))
            {
                var endpoint = this.GetEndpoint(matrix, pos);
                if (endpoint == null)
                {
                    throw new InvalidProgramException(string.Format("No endpoint data found at position {0} of plate {1}", pos, plateNum));
                }

                if (this.WasRead(endpoint))
                {
                    yield return endpoint.Reading;
                }
            }
        }

        /// <summary>
        /// The kinetic counterpart of GetAllReadResultsForGroup. It yields each read well's Cycles
        /// object, in layout order.
        /// </summary>
        internal IEnumerable<object> GetAllKineticCyclesForGroup(IKineticWellData[] matrix, int plateNum, int type, int localGroupNum)
        {
            foreach (var pos in this.GetPositionsForGroup(plateNum, type, localGroupNum))
            {
                var kinetic = this.GetKinetic(matrix, pos);
                if (kinetic == null)
                {
                    throw new InvalidProgramException(string.Format("No kinetic data found at position {0} of plate {1}", pos, plateNum));
                }

                if (this.WasRead(kinetic))
                {
                    yield return kinetic.Cycles;
                }
            }
        }

        /// <summary>
        /// Yields the positions of read kinetic wells rather than their data.
        /// WereAnyReplicatesInGroupRead uses it to test whether any such well exists.
        /// </summary>
        internal IEnumerable<int> GetAllKineticReadPositions(IKineticWellData[] matrix, int plateNum, int type, int localGroupNum)
        {
            foreach (var pos in this.GetPositionsForGroup(plateNum, type, localGroupNum))
            {
                var kinetic = this.GetKinetic(matrix, pos);
                if (kinetic == null)
                {
                    throw new InvalidProgramException(string.Format("No kinetic data found at position {0} of plate {1}", pos, plateNum));
                }

                if (this.WasRead(kinetic))
                {
                    yield return pos;
                }
            }
        }

        /// <summary>
        /// Yields one (included, reading) pair for every position in the group, excluded wells
        /// included, in the layout's well-index order.
        /// </summary>
        internal IEnumerable<Tuple<bool, double>> GetAllResultsForGroup(IEndpointWellData[] matrix, int plateNum, int type, int localGroupNum)
        {
            foreach (var pos in this.GetPositionsForGroup(plateNum, type, localGroupNum))
            {
                yield return this.GetEndpointValue(matrix, pos);
            }
        }

        /// <summary>
        /// If the well is excluded from calculation, the flagged-reason object is prepared first
        /// and then asked why that well has no value. Otherwise the reading is formatted.
        /// </summary>
        internal string GetEndpointValueAsString(
            int matrixNum, IEndpointWellData[] matrix, INumFormat numFormat, IMatrixFlaggedReason matrixFlaggedReason,
            int well, int plateNum)
        {
            var value = this.GetEndpointValue(matrix, well);

            if (!value.Item1)
            {
                this.PrepareParser(matrixFlaggedReason);
                return EvaluateReasonForPosition(matrixFlaggedReason, matrixNum, plateNum, well);
            }

            return FormatResult(numFormat, value);
        }

        /// <summary>
        /// Checks that all three numbers are 1-based, then passes them to EvaluateReasonForWell as
        /// 0-based values in the order position, matrix, plate. An empty reason and any exception
        /// both give "[NA]".
        /// </summary>
        private static string EvaluateReasonForPosition(IMatrixFlaggedReason matrixFlaggedReason, int matrixNum, int plateNum, int positionNum)
        {
            if (!(matrixNum > 0))
            {
                throw new InvalidProgramException("MatrixNum should be 1 based");
            }

            if (!(plateNum > 0))
            {
                throw new InvalidProgramException("plateNum should be 1 based");
            }

            if (!(positionNum > 0))
            {
                throw new InvalidProgramException("positionNum should be 1 based");
            }

            try
            {
                // Handle exception in DNA-409
                var whyMissing = matrixFlaggedReason.EvaluateReasonForWell(positionNum - 1, matrixNum - 1, plateNum - 1);
                if (!string.IsNullOrEmpty(whyMissing))
                {
                    return whyMissing;
                }
            }
            catch (Exception)
            {
            }

            return "[NA]";
        }

        /// <summary>
        /// Returns the formatted average when at least one replicate counts in calculations.
        /// Otherwise it prepares the flagged-reason object and returns its reason for the whole
        /// group.
        /// </summary>
        internal string GetAverageForGroupAsString(
            int matrixNum, IEndpointWellData[] matrix, INumFormat numFormat, IMatrixFlaggedReason matrixFlaggedReason,
            int plateNum, int type, int localGroupNum)
        {
            var average =
                this.GetAverageForGroup(
                    matrix,
                    plateNum,
                    type,
                    localGroupNum);

            if (average.Item1)
            {
                return FormatResult(numFormat, average);
            }

            this.PrepareParser(matrixFlaggedReason);
            return EvaluateReasonForGroup(matrixNum, matrixFlaggedReason, plateNum, type, localGroupNum);
        }

        /// <summary>
        /// Only the matrix and plate numbers are made 0-based. localGroupNum and type are passed as
        /// they are. The reason comes back through the ref string, and an empty result or any
        /// exception gives "[NA]".
        /// </summary>
        private static string EvaluateReasonForGroup(
            int matrixNum,
            IMatrixFlaggedReason matrixFlaggedReason,
            int plateNum,
            int type,
            int localGroupNum)
        {
            try
            {
                var whyMissing = string.Empty;
                matrixFlaggedReason.EvaluateReason(localGroupNum, type, matrixNum - 1, plateNum - 1, ref whyMissing);

                if (!string.IsNullOrEmpty(whyMissing))
                {
                    return whyMissing;
                }
            }
            catch (System.Exception)
            {
            }

            return "[NA]";
        }

        /// <summary>
        /// Gives the flagged-reason object the template, transforms, raw and calculated data, and
        /// the protocol's GLP. Both reason paths in this class call it just before they evaluate a
        /// reason.
        /// </summary>
        private void PrepareParser(IMatrixFlaggedReason matrixFlaggedReason)
        {
            matrixFlaggedReason.PrepareParser(this.Template, this.TransformManager, this.assayResultsVersionToUse.RawData, this.assayResultsVersionToUse.CalculatedData, this.assayProtocolVersionToUse.GLP);
        }

        /// <summary>
        /// Used only with an inclusion flag. A false flag gives "[NA]" instead of formatting a NaN
        /// or an excluded reading.
        /// </summary>
        private static string FormatResult(INumFormat numFormat, Tuple<bool, double> result)
        {
            if (!result.Item1)
            {
                return "[NA]";
            }

            return numFormat.Format(result.Item2);
        }

        /// <summary>
        /// Averages the readings that count in calculations. Example: readings 1.0, 2.0 and 3.0
        /// with the middle one user-flagged give (true, 2.0). If no reading counts, the result is
        /// (false, NaN).
        /// </summary>
        internal Tuple<bool, double> GetAverageForGroup(
            IEndpointWellData[] matrix,
            int plateNum,
            int type,
            int localGroupNum)
        {
            // Turned into an array first, so that Any and Average do not each walk the plate
            // layout again.
            var includedReplicateReadings = this.GetNotFlaggedReplicatesInGroup(matrix, plateNum, type, localGroupNum);

            if (!includedReplicateReadings.Any())
            {
                return new Tuple<bool, double>(false, double.NaN);
            }

            return new Tuple<bool, double>(true, includedReplicateReadings.Average());
        }

        private double[] GetNotFlaggedReplicatesInGroup(IEndpointWellData[] matrix, int plateNum, int type, int localGroupNum)
        {
            return this.GetAllResultsForGroup(matrix, plateNum, type, localGroupNum).Where(result => result.Item1).Select(result => result.Item2).ToArray();
        }

        /// <summary>
        /// Only READSTATUS_OK counts as read. NOTREAD and every other status give false. The
        /// implicit assignment to IStatusesBase relies on the well-data interface deriving from it.
        /// </summary>
        internal bool WasRead(IEndpointWellData wellData)
        {
            IStatusesBase statuses = wellData;
            return statuses.ReadStatus == READSTATUS.READSTATUS_OK;
        }

        internal bool WasRead(IKineticWellData wellData)
        {
            IStatusesBase statuses = wellData;
            return statuses.ReadStatus == READSTATUS.READSTATUS_OK;
        }

        /// <summary>
        /// All four checks must pass: read OK or not read, calculated OK or not yet calculated,
        /// user status not flagged or highlighted, and no auto-flag. So a NOTREAD well can still be
        /// included, unlike in WasRead. Example: a highlighted well with CALCULATEDSTATUS_NOTYET
        /// and auto-flag not YES is included.
        /// </summary>
        internal bool IncludeInCalculation(IEndpointWellData wellData)
        {
            IStatusesBase statuses = wellData;

            if (statuses.ReadStatus == READSTATUS.READSTATUS_OK || statuses.ReadStatus == READSTATUS.READSTATUS_NOTREAD)
            {
                if (statuses.CalculatedStatus == CALCULATEDSTATUS.CALCULATEDSTATUS_OK || statuses.CalculatedStatus == CALCULATEDSTATUS.CALCULATEDSTATUS_NOTYET)
                {
                    if (statuses.UserStatus == USERSTATUS.USERSTATUS_NOTFLAGGED
                        || statuses.UserStatus == USERSTATUS.USERSTATUS_HIGHLIGHTED)
                    {
                        if (statuses.AutoFlagStatus != AUTOFLAGSTATUS.AUTOFLAGSTATUS_YES)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The reading type of this plate's matrix decides the path. Endpoint matrices check for
        /// read readings, kinetic matrices check for read positions, and any other type throws. Any
        /// stops at the first read well.
        /// </summary>
        internal bool WereAnyReplicatesInGroupRead(int plateNum, int matrixNum, int typeId, int localGroupNum)
        {
            var matrixDataItem = this.GetCommonMatrixData(plateNum, matrixNum);
            var type = matrixDataItem.Type;

            switch (type)
            {
                case READINGTYPE.READINGTYPE_ENDPOINT:
                    var matrix = this.GetEndpointMatrix(plateNum, matrixNum);
                    var readResults = this.GetAllReadResultsForGroup(matrix, plateNum, typeId, localGroupNum);
                    return readResults.Any();

                case READINGTYPE.READINGTYPE_KINETICS:
                    var kineticMatrix = this.GetKineticMatrix(plateNum, matrixNum);
                    var readPositions = this.GetAllKineticReadPositions(kineticMatrix, plateNum, typeId, localGroupNum);
                    return readPositions.Any();

                default:
                    throw new NotImplementedException(string.Format("ReadingType not supported in matrix {0}", matrixNum));
            }
        }

        /// <summary>
        /// The name is read from plate 1's matrix data.
        /// </summary>
        internal string GetMatrixName(int matrixNum)
        {
            CheckMatrixOneBased(matrixNum);
            return this.GetCommonMatrixData(1, matrixNum).Name;
        }

        /// <summary>
        /// Transform numbers are 1-based and are passed unchanged to Item, so transform 1 is
        /// Item(1).
        /// </summary>
        internal ITransform GetConfiguredTransform(int transformNum)
        {
            if (transformNum < 1)
            {
                throw new ArgumentException();
            }

            ITransformCollection configuredTransforms = TransformManager.Configured;
            int numTransforms = configuredTransforms.Count;
            if (transformNum > numTransforms)
            {
                throw new MantaAccessResultsException(string.Format(
                    "TransformNumber is out of range, there are only {0} transforms defined",
                    numTransforms));
            }

            return (ITransform)configuredTransforms.Item(transformNum);
        }

        /// <summary>
        /// The template's SelectedWellTypes is treated as a sequence of int indexes, each looked up
        /// with GetByIndex. Entries that are not WellType objects are skipped, and if the value is
        /// not enumerable at all, nothing is yielded.
        /// </summary>
        internal IEnumerable<WellType> GetSelectedWellTypes()
        {
            var wellTypes = this.WellTypesManager.WellTypes;

            dynamic selectedWellTypes = this.Template.SelectedWellTypes;

            var enumerable = selectedWellTypes as IEnumerable;
            if (enumerable != null)
            {
                foreach (int i in enumerable)
                {
                    var wellType = wellTypes.GetByIndex(i) as WellType;
                    if (wellType != null)
                    {
                        yield return wellType;
                    }
                }
            }
        }

        /// <summary>
        /// Skips types whose inherent type is UNUSED. A type id is yielded once, as soon as any
        /// layout to read has at least one detail group of that type; the break stops the same type
        /// being yielded again for later plates.
        /// </summary>
        internal IEnumerable<int> GetSelectedWellTypesUsedOnAnyLayout()
        {
            var selectedWellTypes = this.GetSelectedWellTypes();
            foreach (var wellType in selectedWellTypes)
            {
                int typeId = wellType.Index;
                if (wellType.InherentWellType == DAZ_IWELLTYPE.DAZ_IWELLTYPE_UNUSED)
                {
                    continue;
                }

                var layouts = this.Template.PlateLayoutsToRead as IEnumerable;
                if (layouts != null)
                {
                    foreach (PlateLayout layout in layouts)
                    {
                        var numInType = layout.get_DetailGroupsOfWellType(typeId);
                        if (numInType > 0)
                        {
                            yield return typeId;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exception to be thrown by MantaAccess in case of errors.
        /// </summary>
       [Serializable]
        internal class MantaAccessResultsException : Exception
        {
            internal MantaAccessResultsException()
            {
            }

            internal MantaAccessResultsException(string message)
                : base(message)
            {
            }

            internal MantaAccessResultsException(string message, Exception inner)
                : base(message, inner)
            {
            }

            /// <summary>
            /// The serialization constructor that a [Serializable] exception needs so it can be
            /// rebuilt when deserialized.
            /// </summary>
            protected MantaAccessResultsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// The comparison is made case-insensitive by lowering both sides. When nothing matches,
        /// FirstOrDefault returns 0, which is treated as not found, so a well type whose Index is 0
        /// also throws. The error message shows the lowered name.
        /// </summary>
        internal int GetWellTypeIdFromName(string name)
        {
            name = name.ToLower();

            int typeId = this.GetSelectedWellTypes().Where(wellType => wellType.Name.ToLower() == name).Select(wellType => wellType.Index).FirstOrDefault();
            if (typeId == 0)
            {
                throw new MantaAccessResultsException(string.Format("There is not a SampleType named {0}", name));
            }

            return typeId;
        }

        internal string GetSampleIdByGlobalGroupNumber(int type, int globalGroupNum)
        {
            CheckGroupNum(globalGroupNum);
            // The template indexer [type, global group] returns the sample id.
            return this.Template[type, globalGroupNum];
        }

        internal string GetSampleIdByLocalGroupNumber(int plateNum, int type, int localGroupNum)
        {
            var globalGroupNum = ConvertLocalGroupNumberToGlobal(plateNum, type, localGroupNum);
            return GetSampleIdByGlobalGroupNumber(type, globalGroupNum);
        }

        /// <summary>
        /// The global number is the local number plus the lowest group number of that type on the
        /// plate, minus one. Example: lowest group 5 and local group 3 give 7. A lowest group
        /// number of 0 means the type is not on the plate, and that throws.
        /// </summary>
        internal int ConvertLocalGroupNumberToGlobal(int plateNum, int type, int localGroupNum)
        {
            CheckPlateNumOneBased(plateNum);
            CheckGroupNum(localGroupNum);
            
            var firstGroupIdForType = this.GetPlateLayoutToRead(plateNum).get_DetailLowestGroupNumOfType(type);
            if (firstGroupIdForType == 0)
            {
                throw new InvalidProgramException(string.Format("There are no groups of type {0} on plate {1}", type, plateNum));
            }

            return localGroupNum + firstGroupIdForType - 1;
        }

        private static void CheckGroupNum(int groupNum)
        {
            if (groupNum < 1)
            {
                throw new ArgumentException("GroupNum should be >= 1");
            }
        }

        private static void CheckPlateNumOneBased(int plateNum)
        {
            if (plateNum < 1)
            {
                throw new ArgumentException("PlateNum should be >= 1");
            }
        }

        /// <summary>
        /// Reads from PlateLayoutsToRead, unlike GetPlateLayoutWithLocalNumbering, which reads
        /// Template.PlateLayouts. Item is called with the 1-based plate number.
        /// </summary>
        internal PlateLayout GetPlateLayoutToRead(int plateNum)
        {
            CheckPlateNumOneBased(plateNum);
            var platelayouts = (PlateLayouts)this.Template.PlateLayoutsToRead;

            if (plateNum > platelayouts.Count)
            {
                throw new ArgumentException(string.Format("Max PlateNum is {0}", platelayouts.Count));
            }

            return platelayouts.Item(plateNum) as PlateLayout;
        }

        /// <summary>
        /// Uses the local-numbering layout. The 1-based position is passed straight to Item, and
        /// the well type and group number of that position are returned.
        /// </summary>
        internal void GetTypeGroupForPosition(int position, int plateNum, out int typeId, out int localGroupNum)
        {
            CheckPlateNumOneBased(plateNum);
            CheckWellIsOneBased(position);
            var platelayout = this.GetPlateLayoutWithLocalNumbering(plateNum);

            IWellTypeGroup typegroup = platelayout.Item(position);

            typeId = typegroup.WellType;
            localGroupNum = typegroup.WellGroup;
        }

        /// <summary>
        /// Uses the same bounds check as GetPlateLayoutToRead, but reads Template.PlateLayouts
        /// instead.
        /// </summary>
        internal PlateLayout GetPlateLayoutWithLocalNumbering(int plateNum)
        {
            CheckPlateNumOneBased(plateNum);
            var platelayouts = this.Template.PlateLayouts;

            if (plateNum > platelayouts.Count)
            {
                throw new ArgumentException(string.Format("Max PlateNum is {0}", platelayouts.Count));
            }

            return platelayouts.Item(plateNum) as PlateLayout;
        }

        internal int GetNumGroupsOfTypeOnPlate(int plateNum, int type)
        {
            CheckPlateNumOneBased(plateNum);
            return this.GetPlateLayoutToRead(plateNum).get_DetailGroupsOfWellType(type);
        }

        /// <summary>
        /// The layout indexer [type, global group] gives how many wells the group has, and
        /// get_DetailWellIndex gives each well's position for i from 1 to that count. The yielded
        /// positions are 1-based, which is why callers subtract one. Because this is an iterator,
        /// the checks run only when enumeration starts.
        /// </summary>
        internal IEnumerable<int> GetPositionsForGroup(int plateNum, int type, int localGroupNum)
        {
            CheckGroupNum(localGroupNum);
            CheckPlateNumOneBased(plateNum);

            var platelayout = this.GetPlateLayoutToRead(plateNum);
            var globalGroupNum = ConvertLocalGroupNumberToGlobal(plateNum, type, localGroupNum);
            var num = platelayout[type, globalGroupNum];

            // loop starts at 1 to get a 1 based index
            for (int i = 1; i <= num; ++i)
            {
                yield return platelayout.get_DetailWellIndex(type, globalGroupNum, i);
            }
        }

        /// <summary>
        /// Example: with a width of 12, positions 1 and 13 become "A1,B1".
        /// </summary>
        internal string GetPositionsForGroupAsCsv(int plateNum, int type, int localGroupNum)
        {
            var layoutWidth = this.LayoutWidth(plateNum);

            IEnumerable<int> positions = this.GetPositionsForGroup(plateNum, type, localGroupNum);

            var positionNamesArray = positions.Select(id => GetPositionId(id - 1, layoutWidth)); // Expects a 0-based ID
            return string.Join(",", positionNamesArray);
        }

        /// <summary>
        /// The width is the column count of the template that owns this plate's layout.
        /// </summary>
        private int LayoutWidth(int plateNum)
        {
            PlateLayout plateLayout = this.GetPlateLayoutToRead(plateNum);
            ITemplate template = plateLayout.Template as ITemplate;

            return template.Width;
        }

        /// <summary>
        /// Uses plate 1's width. zPos is 0-based.
        /// </summary>
        public string GetPositionId(int zPos)
        {
            return GetPositionId(zPos, this.LayoutWidth(1));
        }

        /// <summary>
        /// Example: width 12 and zPos 13 give column 2 and row 2; 64 + 2 is the character 'B', so
        /// the result is "B2". A row above 26 cannot be shown as a single letter, so it throws.
        /// </summary>
        public static string GetPositionId(int zPos, int width)
        {
            int col = GetColFromPos(zPos, width);
            int row = GetRowFromPos(zPos, width);
            if (row > 26)
            {
                throw new NotImplementedException();
            }

            char rowval = Convert.ToChar((64 + row));
            return rowval + col.ToString();
        }

        /// <summary>
        /// pos is 0-based and width must not be zero. The remainder gives a 1-based column, so pos
        /// 11 with width 12 is column 12.
        /// </summary>
        public static int GetColFromPos(int pos, int width)
        {
            return 1 + (pos % width);
        }

        public static int GetRowFromPos(int pos, int width)
        {
            // Integer division gives a 1-based row, so pos 12 with width 12 is row 2.
            return 1 + (pos / width);
        }

        /// <summary>
        /// Throws if the protocol does not use GLP or defines no fields. Otherwise it yields the
        /// short names in field order. These checks run only when enumeration starts.
        /// </summary>
        private IEnumerable<string> GetGlpFieldShortNames()
        {
            if (!this.assayProtocolVersionToUse.UseGLP)
            {
                throw new MantaAccessResultsException("GLP is not used in this protocol.");
            }

            dynamic glpFields = ((dynamic)this.assayProtocolVersionToUse.GLP).GLPFields;

            if (glpFields.Count == 0)
            {
                throw new MantaAccessResultsException("There are no GLP fields defined.");
            }

            foreach (IGLPField field in glpFields)
            {
                yield return field.ShortName;
            }
        }

    internal string GlpFieldValueByShortName(string glpShortName)
    {
        // The -1 test treats -1 as not found, so the index is 0-based.
        var index = this.GetGlpFieldShortNames().IndexWhere(x => x == glpShortName);
        if (index == -1)
        {
            throw new MantaAccessResultsException(string.Format("There is no GLP field defined with a ShortName of {0}.", glpShortName));
        }

        dynamic glpDynamic = this.assayResultsVersionToUse.GLPData;

        // The result's GLP data must hold exactly as many fields as the protocol defines;
        // otherwise the index could point at the wrong value.
        int numFields = glpDynamic.NumFields;
        int numValues = ((dynamic)this.assayProtocolVersionToUse.GLP).GLPFields.Count;
        if(numFields != numValues)
        {
            throw new MantaAccessResultsException(
                string.Format("There number of defined GLP fields {0} does not match the number specified in the protocol {1}.",
                numFields, numValues));
        }

        // Data is indexed from 1, so the third short name (index 2) reads Data[3].
        string val = glpDynamic.Data[index + 1];
        return val;
    }

        public Results(AssayResults assayResults, bool useNextUncalculatedVersion = true)
        {
            // The plugins integrated with manta have expectations related to which assay results are loaded when plugin launched
            // For baseline compare this is what was loaded the last calculated
            // For baseline apply this is what was previously loaded based upon the navigator tree selection

            if (useNextUncalculatedVersion)
            {
                this.assayResultsVersionToUse = assayResults.NextUncalculatedVersion as AssayResultVersion;
            }
            else
            {
                this.assayResultsVersionToUse = assayResults.LatestCalculatedVersion as AssayResultVersion;
            }

            // Each of the following assignments uses the one before it (version, then protocol,
            // then transform manager, then template, then well types), so they must stay in this
            // order.
            this.assayProtocolVersionToUse = this.assayResultsVersionToUse.AssayProtocol;

            this.TransformManager = (TransformManager)this.assayProtocolVersionToUse.TransformManager;
            this.Template = this.TransformManager.Template;
            this.WellTypesManager = (WellTypesManager)this.Template.WellTypesManager;
            this.ProtocolName = this.assayProtocolVersionToUse.Name;
            this.NumPlatesRead = ((PlateLayouts)this.Template.PlateLayoutsToRead).Count;

            // The file name comes from CurrentVersion's protocol through dynamic. That version is
            // read separately from the one chosen above.
            dynamic arsData = assayResults;
            dynamic arsFile = arsData.CurrentVersion.AssayProtocol;
            IDazFilePersist filePersist = (IDazFilePersist)arsFile;

            this.FileName = filePersist.ShortFileName;
        }

        /// <summary>
        /// Loads all wells into an array so a 0-based position can index it directly.
        /// </summary>
        internal IEndpointWellData[] GetEndpointMatrix(int plate, int matrix)
        {
            return this.GetEndpointWellData(plate, matrix).ToArray();
        }

        /// <summary>
        /// Each well object is cast with 'as', so an entry that is not endpoint data comes out as
        /// null. The checks and the matrix lookup run only when enumeration starts.
        /// </summary>
        internal IEnumerable<IEndpointWellData> GetEndpointWellData(int plate, int matrix)
        {
            CheckParams(plate, matrix);

            ICommonMatrixData commonMatrixData = this.GetCommonMatrixData(plate, matrix);

            var enumerator = (commonMatrixData.Wells as IEnumerable).GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current as IEndpointWellData;
            }
        }

        internal IKineticWellData[] GetKineticMatrix(int plate, int matrix)
        {
            return this.GetKineticWellData(plate, matrix).ToArray();
        }

        /// <summary>
        /// The kinetic counterpart of GetEndpointWellData: entries that are not kinetic data come
        /// out as null.
        /// </summary>
        internal IEnumerable<IKineticWellData> GetKineticWellData(int plate, int matrix)
        {
            CheckParams(plate, matrix);

            ICommonMatrixData commonMatrixData = this.GetCommonMatrixData(plate, matrix);

            var enumerator = (commonMatrixData.Wells as IEnumerable).GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current as IKineticWellData;
            }
        }

        /// <summary>
        /// Returns the readings of all wells regardless of their status.
        /// </summary>
        internal IEnumerable<double> GetEndpointReadings(int plate, int matrix)
        {
            return this.GetEndpointWellData(plate, matrix).Select(ewd => ewd.Reading);
        }

    /// <summary>
    /// Not an iterator, so the parameter checks and the matrix lookup run immediately and the raw
    /// well enumerator is returned.
    /// </summary>
    private IEnumerator GetWellsEnumerator(int plate, int matrix)
    {
        CheckParams(plate, matrix);
        ICommonMatrixData commonMatrixData = this.GetCommonMatrixData(plate, matrix);
        return (commonMatrixData.Wells as IEnumerable).GetEnumerator();
    }

        /// <summary>
        /// Matrix numbers cover the raw matrices first and then the calculated ones. Example: with
        /// 2 raw matrices, matrix 3 selects CalculatedData with index 1, which becomes
        /// GetCommonMatrixData(0). A plate whose matrix collection is empty is reported as an
        /// invalid matrix.
        /// </summary>
        ICommonMatrixData GetCommonMatrixData(int plate, int matrix)
        {
            int matrixIndexIntoPlatesData;
            var platesData = GetPlatesDataForMatrix(assayResultsVersionToUse, matrix, out matrixIndexIntoPlatesData);
            var allMatrixData = GetMatrixDataCollection(platesData, plate);
            if (allMatrixData.Count == 0)
            {
                throw new MantaAccessResultsException(string.Format("The matrix number {0} is not valid.", matrix));
            }

            return allMatrixData.GetCommonMatrixData(matrixIndexIntoPlatesData - 1);
        }

        /// <summary>
        /// Each MatrixSettings entry is cast to INumFormat, and the 1-based matrix picks one. Cast
        /// throws if an entry does not implement the interface, and ElementAt throws when the
        /// matrix number is beyond the count.
        /// </summary>
        internal INumFormat GetNumFormatForMatrix(int matrix)
        {
            CheckMatrixOneBased(matrix);
            var settings = this.assayProtocolVersionToUse.MatrixSettings as IEnumerable;
            return settings.Cast<INumFormat>().ElementAt(matrix - 1);
        }

        internal IMatrixSettings GetMatrixSettingsForMatrix(int matrix)
        {
            CheckMatrixOneBased(matrix);
            var settings = this.assayProtocolVersionToUse.MatrixSettings as IEnumerable;
            // The same entries as in GetNumFormatForMatrix, here viewed as IMatrixSettings.
            return settings.Cast<IMatrixSettings>().ElementAt(matrix - 1);
        }

        internal IMatrixFlaggedReason GetMatrixFlaggedReasonForMatrix(int matrix)
        {
            CheckMatrixOneBased(matrix);
            var settings = this.assayProtocolVersionToUse.MatrixSettings as IEnumerable;
            // The same entries again, here viewed as IMatrixFlaggedReason, as the
            // reason-evaluation paths need.
            return settings.Cast<IMatrixFlaggedReason>().ElementAt(matrix - 1);
        }

        private static void CheckMatrixOneBased(int matrix)
        {
            if (matrix < 1)
            {
                throw new ArgumentException("Matrix is 1 based");
            }
        }

        /// <summary>
        /// The plate is 1-based. ElementAt throws ArgumentOutOfRangeException beyond the number of
        /// plates.
        /// </summary>
        private static MatrixDataCollection GetMatrixDataCollection(PlatesData platesData, int plate)
        {
            CheckPlate(plate);
            var allMatrixData = (platesData.Plates as IEnumerable).Cast<MATRIXDATALib.MatrixDataCollection>();
            return allMatrixData.ElementAt(plate - 1);
        }

        private static void CheckParams(int plate, int matrix)
        {
            CheckPlate(plate);

            if (!(matrix > 0))
            {
                throw new ArgumentException("matrix should be >= 1");
            }
        }

        private static void CheckPlate(int plate)
        {
            if (!(plate > 0))
            {
                throw new ArgumentException("plate should be >= 1");
            }
        }

        /// <summary>
        /// A static variant that works on a PlatesData passed in. matrixNum is used here as a
        /// 1-based index into that PlatesData and is not range-checked here; this is an iterator,
        /// so nothing runs until enumeration.
        /// </summary>
        internal static IEnumerable<IEndpointWellData> GetEndpointWellDataFromPlatesData(PlatesData platesData, int plateNum, int matrixNum)
        {
            var matrixDataCollection = GetMatrixDataCollection(platesData, plateNum);
            var matrixData = matrixDataCollection.GetCommonMatrixData(matrixNum - 1);

            var enumerator = (matrixData.Wells as IEnumerable).GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current as IEndpointWellData;
            }
        }

        /// <summary>
        /// Example: with 4 raw matrices, matrixNum 2 returns RawData with index 2, and matrixNum 6
        /// returns CalculatedData with index 2. The index stays 1-based; GetCommonMatrixData
        /// subtracts the one.
        /// </summary>
        internal static PlatesData GetPlatesDataForMatrix(AssayResultVersion arv, int matrixNum, out int matrixIndexIntoPlatesData)
        {
            if (!(matrixNum > 0))
            {
                throw new ArgumentException("matrixNum should be >= 1");
            }

            var rawData = arv.RawData as PlatesData;
            var numRawDataMatrices = rawData.GetNumMatrices();
            if (matrixNum > numRawDataMatrices)
            {
                matrixIndexIntoPlatesData = matrixNum - numRawDataMatrices;
                return arv.CalculatedData as PlatesData;
            }

            matrixIndexIntoPlatesData = matrixNum;
            return rawData;
        }
    }
}
