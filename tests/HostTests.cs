/*
 * Exercises the export plug-in and its results-access layer against sample files copied beside the
 * test binaries. Each test class owns a TempRoot, which points MANTA_ROOT and the current
 * directory at a new empty folder. Settings files read through MADMINLib and relative output paths
 * such as out/report.txt therefore land there and are deleted with it. ExportTests loads the
 * sample results with AssayResults, runs ResultsExport with a sample config and compares the whole
 * written file; ResultsTests wraps the same loaded results in Results and checks its lookups one
 * at a time. Parallel runs are switched off because MANTA_ROOT, DISPLAY and the current directory
 * belong to the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MantaHost;
using MantaNet;
using MantaNet.MantaAccess;
using MantaNet.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A folder of the test's own, named by MANTA_ROOT while the test runs.
    /// </summary>
    public class TempRoot : IDisposable
    {
        /// <summary>
        /// The Guid in its 32-digit "N" form gives every instance a folder of its own, so a folder
        /// left behind by an earlier run never mixes with this one.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "workout-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the directory in
        /// force before the constructor moves into Folder; Dispose moves back to it.
        /// </summary>
        private readonly string oldDirectory = Directory.GetCurrentDirectory();

        /// <summary>
        /// Runs once, before the first TempRoot is made; the tests below that expect
        /// TypeInitializationException from a message box rely on DISPLAY being cleared by then.
        /// </summary>
        static TempRoot()
        {
            // A dialog must never wait for a click during the tests: with no display it throws.
            Environment.SetEnvironmentVariable("DISPLAY", null);
        }

        public TempRoot()
        {
            // The folder must exist before it becomes the current directory, since
            // SetCurrentDirectory throws for a missing folder.
            Directory.CreateDirectory(Folder);
            // SettingsFile.Root reads this variable on every access, so every MantaPaths and
            // MantaPreferences used during the test keeps its files and folders under Folder.
            Environment.SetEnvironmentVariable("MANTA_ROOT", Folder);
            // From here on, relative paths given to an export, such as out/report.txt, and files
            // the configuration program writes without a folder resolve against Folder.
            Directory.SetCurrentDirectory(Folder);
        }

        public string PathOf(string name)
        {
            return Path.Combine(Folder, name);
        }

        public void Dispose()
        {
            // The process leaves Folder before the recursive delete, so the delete does not have
            // to remove the directory the process is standing in.
            Directory.SetCurrentDirectory(oldDirectory);
            // With the variable cleared, any later SettingsFile.Root access outside a test throws
            // InvalidOperationException instead of touching a deleted folder.
            Environment.SetEnvironmentVariable("MANTA_ROOT", null);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so every test gets its
    /// own TempRoot.
    /// </summary>
    public class ExportTests : IDisposable
    {
        private readonly TempRoot root = new TempRoot();

        public void Dispose()
        {
            root.Dispose();
        }

        /// <summary>
        /// Shared with ResultsTests. Asserting LoadedOK here makes a bad sample fail at loading
        /// instead of later, inside an export.
        /// </summary>
        internal static AssayResults Load(string file = "Sample.results.xml")
        {
            var results = new AssayResults();
            results.FileLoad(ExportConfigTests.Sample(file));
            Assert.True(results.LoadedOK);
            return results;
        }

        /// <summary>
        /// A config ending in .exportconfig goes through ExportConfigTests.Sample. Path.Combine
        /// returns a rooted second part unchanged, so a full path such as
        /// root.PathOf("blank.exportconfig") still reaches the export as given. A bare name like
        /// Mine is passed as it stands. An empty message means success.
        /// </summary>
        private string Export(string config, string output = "out/report.txt")
        {
            var export = new ResultsExport();
            Assert.Equal("", export.Export(Load(), config.EndsWith(".exportconfig") ? ExportConfigTests.Sample(config) : config, output));
            // The file is read from LastOutputFilePath, not from output, because a config can name
            // its own folder or file and send the report elsewhere.
            return File.ReadAllText(export.LastOutputFilePath);
        }

        [Fact]
        public void ExportWritesFieldsTransformOutputsAndReplicatesThenAverageTable()
        {
            // Each replicate row is followed by its group's average row, whose position cell joins
            // the replicates' positions with commas. The flagged B2 shows [Flagged] and stays out
            // of the average, so Patient A averages to 1500 alone. Patient B averages 30.00 and
            // 32.25 to 31.125, printed as 31.13. STD-1 prints as Standard 1 through the table's
            // text substitution. A field that cannot be evaluated, or that names no GLP field,
            // prints its error in brackets. The two trailing empty strings make the file end with
            // an empty line after the last row.
            var expected = string.Join(Environment.NewLine,
                "Dilution: 5.00",
                "Operator: J. Smith",
                "Report:   report",
                "Mean:     [Could not evaluate: mean(Standard)]",
                "Batch:    [There is no GLP field defined with a ShortName of Batch.]",
                "",
                "Mean ratio 1.25",
                "",
                "Sample ID    Position   Counts      Concentration   {SampleID} at {Position} ({Protocol}, {Results})",
                "Standard 1   A1         1000        10.00           Standard 1 at A1 (Sample RIA, Sample.results)",
                "Standard 1   A2         1100        11.00           Standard 1 at A2 (Sample RIA, Sample.results)",
                "Standard 1   A1,A2      1050        10.50           Standard 1 at A1,A2 (Sample RIA, Sample.results)",
                "STD-2        A3         2000        20.00           STD-2 at A3 (Sample RIA, Sample.results)",
                "STD-2        A4         2100        21.00           STD-2 at A4 (Sample RIA, Sample.results)",
                "STD-2        A3,A4      2050        20.50           STD-2 at A3,A4 (Sample RIA, Sample.results)",
                "STD-3        A1         4000        40.00           STD-3 at A1 (Sample RIA, Sample.results)",
                "STD-3        A2         4200        42.00           STD-3 at A2 (Sample RIA, Sample.results)",
                "STD-3        A1,A2      4100        41.00           STD-3 at A1,A2 (Sample RIA, Sample.results)",
                "Patient A    B1         1500        15.00           Patient A at B1 (Sample RIA, Sample.results)",
                "Patient A    B2         [Flagged]   [Flagged]       Patient A at B2 (Sample RIA, Sample.results)",
                "Patient A    B1,B2      1500        15.00           Patient A at B1,B2 (Sample RIA, Sample.results)",
                "Patient B    B3         3000        30.00           Patient B at B3 (Sample RIA, Sample.results)",
                "Patient B    B4         3200        32.25           Patient B at B4 (Sample RIA, Sample.results)",
                "Patient B    B3,B4      3100        31.13           Patient B at B3,B4 (Sample RIA, Sample.results)",
                "Patient C    A3         2500        [NORESULT]      Patient C at A3 (Sample RIA, Sample.results)",
                "Patient C    A4         2600        [NORESULT]      Patient C at A4 (Sample RIA, Sample.results)",
                "Patient C    A3,A4      2550        [NORESULT]      Patient C at A3,A4 (Sample RIA, Sample.results)",
                "Patient D    B1         0           0.00            Patient D at B1 (Sample RIA, Sample.results)",
                "Patient D    B1         0           0.00            Patient D at B1 (Sample RIA, Sample.results)",
                "", "");
            Assert.Equal(expected, Export("Replicates.exportconfig"));
        }

        [Fact]
        public void GroupAveragesInPlateOrderAsCsvLeaveUnreadGroupsOutAndNameTheFileByMacro()
        {
            // Only average rows appear, one per group in plate order, with values separated by
            // commas; the Expression column comes from the configured transform, and Patient D,
            // listed in the replicate export above, has no row here.
            var expected = string.Join(Environment.NewLine,
                "Sample ID,Position,Concentration,Expression,{SampleID}",
                "STD-1,A1,A2,10.50,0.95,STD-1",
                "STD-2,A3,A4,20.50,1.90,STD-2",
                "Patient A,B1,B2,15.00,1.43,Patient A",
                "Patient B (repeat),B3,B4,31.13,2.95,Patient B (repeat)",
                "STD-3,A1,A2,41.00,3.90,STD-3",
                "Patient C,A3,A4,[NORESULT],2.40,Patient C",
                "", "");
            Assert.Equal(expected, Export("Groups.exportconfig"));
            // The config names the file by a macro: today's date as ddMMyyyy, an underscore, a
            // counter in the {0} slot and then the protocol name.
            var name = DateTime.Now.ToString("ddMMyyyy") + "_{0}Sample RIA.txt";
            Assert.True(File.Exists(root.PathOf("reports/" + string.Format(name, 1))));
            // A second export of the same config on the same day writes a new file with counter 2
            // instead of overwriting file 1.
            Export("Groups.exportconfig");
            Assert.True(File.Exists(root.PathOf("reports/" + string.Format(name, 2))));
        }

        [Fact]
        public void ReplicatesAsSsvGoToTheConfiguredFileWithRowNumbers()
        {
            // Semicolon-separated replicate rows for the unknowns only, each ending in a row
            // number counted from 1; the flagged replicate is still listed.
            var expected = string.Join(Environment.NewLine,
                "B1;1500;Row 1", "B2;[Flagged];Row 2", "B3;3000;Row 3", "B4;3200;Row 4", "A3;2500;Row 5", "A4;2600;Row 6", "", "");
            // The config fixes the output file as reports/unknowns.txt, so the output argument is
            // ignored and nothing is written there.
            Assert.Equal(expected, Export("Unknowns.exportconfig", "elsewhere/ignored.txt"));
            Assert.True(File.Exists(root.PathOf("reports/unknowns.txt")));
            Assert.False(File.Exists(root.PathOf("elsewhere/ignored.txt")));
        }

        [Fact]
        public void ConfiguredFolderWithoutAMacroHoldsAHeaderOnlyTable()
        {
            // Blank is a selected well type that no plate uses, so the table has a header and no rows.
            File.WriteAllText(root.PathOf("blank.exportconfig"), "<ExportConfig OutputFolder=\"reports\"><Table>" +
                "<Table SampleTypes=\"Blank\" Format=\"Replicates\" IncludeHeadings=\"true\"><Columns><Column Matrix=\"1\" /></Columns></Table>" +
                "</Table></ExportConfig>");
            // With only a folder in the config, the file keeps the name of the output argument,
            // blank.txt, inside the configured reports folder. The heading joins Sample ID and the
            // matrix name Counts with a space and is followed by an empty line.
            Assert.Equal("Sample ID Counts" + Environment.NewLine + Environment.NewLine, Export(root.PathOf("blank.exportconfig"), "out/blank.txt"));
            Assert.True(File.Exists(root.PathOf("reports/blank.txt")));
            Assert.False(File.Exists(root.PathOf("out/blank.txt")));
        }

        [Fact]
        public void ReportKeepsTheConfiguredText()
        {
            // Builds the report document straight from a deserialised config and a Results
            // wrapper, without ResultsExport.
            var config = FileHelpers.Deserialize<ExportConfig>(ExportConfigTests.Sample("Unknowns.exportconfig"));
            var results = new Results(Load());
            var report = ReportXmlBuilder.Export(config, "report.txt", results);
            // The config's Text and the table's ColumnSeparator value SSV are carried into the XML
            // unchanged.
            Assert.Equal("Unknowns only.", report.Root.Element("Text").Value);
            Assert.Equal("SSV", report.Root.Element("GroupTable").Attribute("ColumnSeparator").Value);
        }

        [Fact]
        public void BareConfigNameIsFoundUnderMyAssaysThenInstalled()
        {
            // A name with no folder or extension is looked up as
            // ExportConfigs\<name>.exportconfig, first under MyAssaysDir and then under
            // InstalledDir.
            var paths = new MADMINLib.MantaPaths();
            Directory.CreateDirectory(paths.MyAssaysDir);
            Directory.CreateDirectory(paths.InstalledDir);
            File.Copy(ExportConfigTests.Sample("Unknowns.exportconfig"), Path.Combine(paths.InstalledDir, @"ExportConfigs\Mine.exportconfig"));
            // With only the installed copy present, its Unknowns layout is used.
            Assert.StartsWith("B1;1500;", Export("Mine"));
            File.Copy(ExportConfigTests.Sample("Groups.exportconfig"), Path.Combine(paths.MyAssaysDir, @"ExportConfigs\Mine.exportconfig"));
            // Once a MyAssays copy exists, its Groups layout wins.
            Assert.StartsWith("Sample ID,Position", Export("Mine"));
        }

        [Fact]
        public void ExportErrorsGoToTheMessageBox()
        {
            // With no display the message box throws, which shows the error reached it.
            var export = new ResultsExport();
            // An unknown config name ends in a message box, shown by the
            // TypeInitializationException. The export stops before setting LastOutputFilePath or
            // writing the file.
            Assert.Throws<TypeInitializationException>(() => export.Export(Load(), "NoSuchConfig", "out/report.txt"));
            Assert.Null(export.LastOutputFilePath);
            Assert.False(File.Exists(root.PathOf("out/report.txt")));
        }

        [Fact]
        public void EditorOpensAnExistingConfigAndWarnsOtherwise()
        {
            var export = new ResultsExport();
            // Mono has no shell association for a config file, so reaching Process.Start throws Win32Exception.
            Assert.Throws<System.ComponentModel.Win32Exception>(() => export.LaunchEditor(ExportConfigTests.Sample("Groups.exportconfig")));
            // A missing config, whether given by name or as an empty string, goes to a warning box
            // instead of the editor.
            Assert.Throws<TypeInitializationException>(() => export.LaunchEditor("NoSuchConfig"));
            Assert.Throws<TypeInitializationException>(() => export.LaunchEditor(""));
        }
    }

    public class ResultsTests : IDisposable
    {
        private readonly TempRoot root = new TempRoot();
        /// <summary>
        /// Fields initialise in textual order, so root sets MANTA_ROOT and the current directory
        /// before results loads the sample file.
        /// </summary>
        private readonly Results results = new Results(ExportTests.Load(), false);

        public void Dispose()
        {
            root.Dispose();
        }

        [Fact]
        public void LoadedResultsUseTheLatestCalculatedVersion()
        {
            Assert.Equal("Sample RIA", results.ProtocolName);
            // FileName keeps the file name without its folder.
            Assert.Equal("Sample.results.xml", results.FileName);
            Assert.Equal(2, results.NumPlatesRead);
            // zPos 5 gives B2 only on a plate four wells wide: row 5 / 4 = 1 is letter B, and
            // column 5 % 4 + 1 = 2.
            Assert.Equal("B2", results.GetPositionId(5));
        }

        [Fact]
        public void UnreadableResultsFileIsNotLoaded()
        {
            // A truncated document sets LoadedOK to false rather than throwing, while LoadResults
            // throws FileNotFoundException for a file that does not exist.
            File.WriteAllText(root.PathOf("bad.xml"), "<AssayResults>");
            var assayResults = new AssayResults();
            assayResults.FileLoad(root.PathOf("bad.xml"));
            Assert.False(assayResults.LoadedOK);
            Assert.Throws<FileNotFoundException>(() => Manta2FileHelpers.LoadResults(root.PathOf("missing.xml")));
        }

        [Fact]
        public void ExpressionsEvaluateWithTheMatrixFormat()
        {
            Assert.Equal(Tuple.Create(true, 2.5), results.Evaluate(1, "(2 + 3) / 2"));
            // EvaluateToString formats by the matrix: matrix 2 shows two decimals, so 1/3 prints
            // 0.33, and matrix 1 shows none, so it prints 0.
            Assert.Equal("0.33", results.EvaluateToString(2, "1 / 3"));
            Assert.Equal("0", results.EvaluateToString(1, "1 / 3"));
            // The parser takes arithmetic only, so a name fails and the text becomes [Could not
            // evaluate: ...] with the expression inside.
            Assert.Equal("[Could not evaluate: Unknown1]", results.EvaluateToString(1, "Unknown1"));
            Assert.Equal(Tuple.Create("", 6.0), results.EvaluateWithErrorMessage(1, "2 * 3"));
            // "2 *" passes the parser's character check but fails in DataTable.Compute. The
            // parser's message comes back with NaN, the value Parse sets before trying.
            var failed = results.EvaluateWithErrorMessage(1, "2 *");
            Assert.NotEqual("", failed.Item1);
            Assert.True(double.IsNaN(failed.Item2));
        }

        [Fact]
        public void AveragesIncludeOnlyIncludedReplicates()
        {
            var counts = results.GetEndpointMatrix(1, 1);
            // The 1500 matches Patient A in the export, whose flagged B2 is left out; 1050 is
            // Standard 1, (1000 + 1100) / 2.
            Assert.Equal(Tuple.Create(true, 1500.0), results.GetAverageForGroup(counts, 1, 2, 1));
            Assert.Equal(Tuple.Create(true, 1050.0), results.GetAverageForGroup(counts, 1, 1, 1));
            var concentrations = results.GetEndpointMatrix(2, 2);
            // A failed average comes back with Item1 false.
            Assert.False(results.GetAverageForGroup(concentrations, 2, 2, 1).Item1);
            Assert.False(results.WereAnyReplicatesInGroupRead(2, 1, 2, 2));
            Assert.True(results.WereAnyReplicatesInGroupRead(2, 1, 2, 1));
        }

        [Fact]
        public void GroupsAreNumberedPerPlateAndAcrossPlates()
        {
            // Local group numbers restart on each plate and map onto one global numbering across
            // plates.
            Assert.Equal(3, results.ConvertLocalGroupNumberToGlobal(2, 1, 1));
            Assert.Equal(4, results.ConvertLocalGroupNumberToGlobal(2, 2, 2));
            Assert.Equal(new[] { 5 }, results.GetPositionsForGroup(2, 2, 2));
            // This comma-joined form is the one the export's average rows print.
            Assert.Equal("A3,A4", results.GetPositionsForGroupAsCsv(2, 2, 1));
            Assert.Equal("Patient D", results.GetSampleIdByLocalGroupNumber(2, 2, 2));
            // A local group number the plate does not have throws InvalidProgramException.
            Assert.Throws<InvalidProgramException>(() => results.ConvertLocalGroupNumberToGlobal(2, 3, 1));
        }

        [Fact]
        public void WellTypesAreFoundByNameIgnoringCase()
        {
            // The lookup ignores case, and the error message shows the requested name in lower
            // case.
            Assert.Equal(2, results.GetWellTypeIdFromName("UNKNOWN"));
            Assert.Equal(new[] { 1, 2 }, results.GetSelectedWellTypesUsedOnAnyLayout());
            Assert.Equal("There is not a SampleType named control",
                Assert.Throws<Results.MantaAccessResultsException>(() => results.GetWellTypeIdFromName("Control")).Message);
        }

        [Fact]
        public void MatrixNumbersRunThroughRawThenCalculatedData()
        {
            // Raw-data matrices are numbered first and calculated ones after; this sample has one
            // of each, so 3 is past the end.
            Assert.Equal("Counts", results.GetMatrixName(1));
            Assert.Equal("Concentration", results.GetMatrixName(2));
            Assert.Throws<ArgumentOutOfRangeException>(() => results.GetMatrixName(3));
        }

        [Fact]
        public void TransformTableDataIsKeyedByTypeAndGlobalGroup()
        {
            // Keys are (well type, global group) pairs, and values are already formatted with two
            // decimals.
            var table = results.GetTableDataDictionaryForTransform(1, 2);
            Assert.Equal("3.90", table[Tuple.Create(1, 3)]);
            Assert.Equal("0.00", table[Tuple.Create(2, 4)]);
            Assert.Equal("Expression", results.GetConfiguredTransform(1).Name);
            // Only one transform is configured, so number 2 throws.
            Assert.Throws<Results.MantaAccessResultsException>(() => results.GetConfiguredTransform(2));
        }

        [Fact]
        public void GlpFieldsMustMatchTheDataAndBeUsed()
        {
            // A GLP value is found by its field's short name.
            Assert.Equal("Counter 2", results.GlpFieldValueByShortName("Instrument"));

            // The sample is loaded as XML and altered: an extra Value under GLPData gives three
            // values against the protocol's two.
            var file = XElement.Load(ExportConfigTests.Sample("Sample.results.xml"));
            file.Element("GLPData").Add(new XElement("Value", "extra"));
            file.Save(root.PathOf("extra.xml"));
            var extra = new AssayResults();
            extra.FileLoad(root.PathOf("extra.xml"));
            Assert.Equal("There number of defined GLP fields 3 does not match the number specified in the protocol 2.",
                Assert.Throws<Results.MantaAccessResultsException>(() => new Results(extra).GlpFieldValueByShortName("Operator")).Message);

            // The same element, still holding the extra value, is saved again with UseGLP false,
            // so noglp.xml differs from the sample in both ways.
            file.SetAttributeValue("UseGLP", false);
            file.Save(root.PathOf("noglp.xml"));
            var noGlp = new AssayResults();
            noGlp.FileLoad(root.PathOf("noglp.xml"));
            Assert.Throws<Results.MantaAccessResultsException>(() => new Results(noGlp).GlpFieldValueByShortName("Operator"));
        }
    }
}
