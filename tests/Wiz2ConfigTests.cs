/*
 * Drives the program that sets the instrument's UI up to hand each finished assay to the analysis
 * application, calling its non-public steps by reflection. The tests check the edits to the UI
 * config, the batch launchers, the preferences written for security and the secure verbs added
 * under four file types' shell registry keys. The registry is a store of this run's own. Each test
 * resets the file-type keys and gets its own TempRoot, so the relative files the program writes
 * land in a folder deleted afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;
using MADMINLib;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class Wiz2ConfigTests : IDisposable
    {
        /// <summary>
        /// The program edits the UI config at this fixed path; tests copy a sample there or write
        /// broken ones over it.
        /// </summary>
        private const string WizConfig = @"C:\Program Files\GalleVan Life Sciences\Wizard2\WizUI.exe.config";
        /// <summary>
        /// XPath to the settings section, whose setting elements each hold a name attribute and a
        /// value element.
        /// </summary>
        private const string Settings = "/configuration/applicationSettings/PKI.Wizard.WizCpmCalc.Properties.Settings";
        private static readonly string[] FileTypes = { "aprfile", "arsfile", "mlofile", "daqfile" };
        private static readonly string[] SecureVerbs = { "Secure Copy + Paste", "Secure Delete", "Secure Separator" };
        private readonly TempRoot root = new TempRoot();

        static Wiz2ConfigTests()
        {
            // Mono reads this once, at the first use of the registry: a store of the test run's own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "workout-tests-registry-" + Guid.NewGuid().ToString("N")));
        }

        public Wiz2ConfigTests()
        {
            // DeleteSubKeyTree with false tolerates a missing key on the first test. Each type
            // then has a shell key holding only open, the state the removal test expects to return
            // to.
            foreach (var type in FileTypes)
            {
                Registry.ClassesRoot.DeleteSubKeyTree(type, false);
                Registry.ClassesRoot.CreateSubKey(type + "\\shell\\open").Close();
            }
        }

        public void Dispose()
        {
            root.Dispose();
        }

        private static object Call(string method, params object[] args)
        {
            var program = typeof(WorkOutPlusWiz2Config.Program);
            try
            {
                // Invoke wraps whatever the method throws in TargetInvocationException; rethrowing
                // the inner exception lets Assert.Throws see the program's own exception type.
                return program.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private static string Configure(string protocol, bool security = false)
        {
            // The third argument is filled in by the method; reflection copies it back into args,
            // so it is read after the call. The test below expects it to be the host's main
            // program path.
            var args = new object[] { protocol, security, null };
            Assert.Equal(true, Call("UpdateWiz2Config", args));
            return (string)args[2];
        }

        private static string Setting(string name)
        {
            // Reads the file again on each call, so it sees what the program saved.
            return XDocument.Load(WizConfig).XPathSelectElement(Settings + "/setting[@name='" + name + "']/value").Value;
        }

        private void InstallWizConfig()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "WizUI.exe.config"), WizConfig);
        }

        [Fact]
        public void ConfiguresWizardToLaunchAfterEachAssay()
        {
            InstallWizConfig();
            var paths = new MantaPaths();
            // MakeBatchFiles writes two launchers into the current directory, the second adding
            // /security.
            Call("MakeBatchFiles");
            var mmain = Configure(null);

            var launcher = "call \"" + Path.Combine(paths.InstalledDir, "WorkOutPlusWiz2Config.exe") + "\"";
            Assert.Equal(launcher, File.ReadAllText("Wizard_WorkOutPlus_ON.bat"));
            Assert.Equal(launcher + " /security", File.ReadAllText("Wizard_WorkOutPlus_ON_with_ES.bat"));
            // The run takes exactly one backup of the config.
            Assert.Single(Directory.GetFiles(root.Folder, "*WizUI.exe (backed-up *).config"));
            Assert.Equal("\"" + paths.MRunResExe + "\"", Setting("AfterAssayExePath"));
            // {1} and {0} stay in the setting unfilled; with no protocol given, the path goes
            // under ProtocolsDir with the .apr extension.
            Assert.Equal("\"" + paths.ProtocolsDir + "\\{1}.apr\" \"{0}\" /exit", Setting("AfterAssayExeParameters"));
            Assert.True(Directory.Exists(@"C:\Users\Public\Documents"));
            // The parent data folder is set for all users to the public documents folder, which
            // must exist afterwards.
            Assert.Equal(@"C:\Users\Public\Documents", paths.ParentDataDir);
            // A copy named for the plug-in keeps the final edited config.
            Assert.Equal(File.ReadAllText(WizConfig), File.ReadAllText("WorkOutPlus_v2_WizUI.exe.config"));
            Assert.Equal(paths.MMainExe, mmain);
            Assert.False(new MantaPreferences().UseSecurity);
        }

        [Fact]
        public void AGivenProtocolIsPassedToTheAnalysisApplication()
        {
            InstallWizConfig();
            File.WriteAllText("assay.apr", "");
            Configure("assay.apr");
            // A protocol given on the command line must exist, though an empty file will do, and
            // goes into the parameters quoted, as given.
            Assert.Equal("\"assay.apr\" \"{0}\" /exit", Setting("AfterAssayExeParameters"));
        }

        [Fact]
        public void MissingFilesAndSettingsAreReported()
        {
            // Checks run in order: the protocol file first, then the config file, then
            // AfterAssayExePath before AfterAssayExeParameters, as the two broken configs show.
            Assert.Equal("The WorkOut protocol file could not be found at none.apr.",
                Assert.Throws<FileNotFoundException>(() => Configure("none.apr")).Message);
            Assert.StartsWith("The WIZARD² configuration file could not be found",
                Assert.Throws<FileNotFoundException>(() => Configure(null)).Message);

            File.WriteAllText(WizConfig, "<configuration><applicationSettings><PKI.Wizard.WizCpmCalc.Properties.Settings><setting name='AfterAssayExePath'><value /></setting></PKI.Wizard.WizCpmCalc.Properties.Settings></applicationSettings></configuration>");
            Assert.Equal("AfterAssayExeParameters element not found in " + WizConfig,
                Assert.Throws<InvalidProgramException>(() => Configure(null)).Message);
            File.WriteAllText(WizConfig, "<configuration />");
            Assert.Equal("AfterAssayExePath element not found in " + WizConfig,
                Assert.Throws<InvalidProgramException>(() => Configure(null)).Message);
        }

        [Fact]
        public void RemovingSecurityClearsTheFlagsAndTheSecureVerbs()
        {
            InstallWizConfig();
            var paths = new MantaPaths();
            var preferences = new MantaPreferences();
            Call("SetupMantaPreferencesForSecurity", paths, preferences, true);
            Call("SetupSecureFileOperations", paths);

            // A run without /security warns first; with no display the warning's message box throws.
            Assert.Throws<TypeInitializationException>(() => Configure(null));

            Call("SetupMantaPreferencesForSecurity", paths, preferences, false);
            Call("RemoveSecureFileOperations");
            // A new object reads back what the settings file now holds.
            preferences = new MantaPreferences();
            Assert.False(preferences.UseSecurity || preferences.ImpersonateForAssayData
                || preferences.OverrideImportFilePathWithApprovedFolder || preferences.DeleteImportedRawIfInApprovedFolder);
            // The import folder written by the security setup stays after removal; only the four
            // flags are cleared.
            Assert.Equal(@"c:\ProgramData\GalleVan\WIZARD2", preferences.ApprovedFolderImport);
            foreach (var type in FileTypes)
            {
                Assert.Equal(new[] { "open" }, Registry.ClassesRoot.OpenSubKey(type + "\\shell").GetSubKeyNames());
            }
            // Removal cannot be repeated: with the verbs already gone, it throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Call("RemoveSecureFileOperations"));
        }

        [Fact]
        public void SecuritySetupStopsAtTheFirstWindowsOnlyStep()
        {
            InstallWizConfig();
            var before = File.ReadAllText(WizConfig);
            // Mono has no System.DirectoryServices.AccountManagement.
            Assert.Throws<FileNotFoundException>(() => Configure(null, true));
            // The config file is unchanged, so the security run fails before any edit is saved.
            Assert.Equal(before, File.ReadAllText(WizConfig));
        }

        [Fact]
        public void SecurityCsvSettingsAreAddedOnce()
        {
            InstallWizConfig();
            var doc = XDocument.Load(WizConfig);
            // Called twice on one in-memory document to show that each CSV setting is added only
            // once; nothing is saved to disk here.
            Call("SetupWizUIExeConfig", doc);
            Call("SetupWizUIExeConfig", doc);
            var settings = doc.XPathSelectElement(Settings);
            Assert.Equal("True", settings.XPathSelectElements("setting[@name='EnableStatliaCSV']/value").Single().Value);
            Assert.Equal(@"c:\ProgramData\GalleVan\WIZARD2", settings.XPathSelectElements("setting[@name='StatliaCSVPath']/value").Single().Value);
            Assert.True(Directory.Exists(@"c:\ProgramData\GalleVan\WIZARD2"));
            Assert.Throws<InvalidProgramException>(() => Call("SetupWizUIExeConfig", XDocument.Parse("<configuration />")));
        }

        [Fact]
        public void SecurityPreferencesPointAtTheProtectedFolders()
        {
            var paths = new MantaPaths();
            // Writes the security preferences through one object and reads them back through
            // another, so the test sees what reached the settings file.
            Call("SetupMantaPreferencesForSecurity", paths, new MantaPreferences(), true);
            var preferences = new MantaPreferences();
            Assert.True(preferences.UseSecurity && preferences.ImpersonateForAssayData
                && preferences.OverrideImportFilePathWithApprovedFolder && preferences.DeleteImportedRawIfInApprovedFolder);
            // The approved data parent follows ParentDataDir as MantaPaths reports it.
            Assert.Equal(paths.ParentDataDir, preferences.ApprovedFolderDataParent);
            Assert.Equal("WorkOut Anonymous", preferences.AutoLoginUsername);
            Assert.Equal(@"C:\ProgramData\Jalralia\Enhanced Security", preferences.SecurityDataFolder);
            Assert.Equal("MantaSecurity for Wizard.config.xml", preferences.SecurityConfigFile);
        }

        [Fact]
        public void SecureVerbsAreAddedUnderEachFileType()
        {
            var paths = new MantaPaths();
            Call("SetupSecureFileOperations", paths);
            foreach (var type in FileTypes)
            {
                var shell = Registry.ClassesRoot.OpenSubKey(type + "\\shell");
                var delete = shell.OpenSubKey("Secure Delete");
                // Secure Delete gets MultiSelectModel Single, an icon from SecurityManager.exe and
                // a command with %1, which the shell replaces with the chosen file's path; the
                // separator verb carries CommandFlags 8.
                Assert.Equal("Single", delete.GetValue("MultiSelectModel"));
                Assert.Equal(Path.Combine(paths.InstalledDir, "SecurityManager.exe"), delete.GetValue("Icon"));
                Assert.Equal("\"" + paths.InstalledDir + "\\SecureFileOp.exe\" /delete \"%1\"", delete.OpenSubKey("command").GetValue(""));
                Assert.Equal("\"" + paths.InstalledDir + "\\SecureFileOp.exe\" /duplicate \"%1\"", shell.OpenSubKey("Secure Copy + Paste\\command").GetValue(""));
                Assert.Equal(8, shell.OpenSubKey("Secure Separator").GetValue("CommandFlags"));
            }
            Registry.ClassesRoot.DeleteSubKeyTree("daqfile");
            // With one file-type key gone, setup throws InvalidProgramException naming the missing
            // key.
            Assert.Equal("Cannot find registry key daqfile", Assert.Throws<InvalidProgramException>(() => Call("SetupSecureFileOperations", paths)).Message);
        }

        [Fact]
        public void OnlySlashSecurityInAnyCaseAsksForSecurity()
        {
            // Only an exact /security, in any letter case, counts; a trailing space is not
            // trimmed.
            Assert.Equal(true, Call("IsSetupForSecurity", "/Security"));
            Assert.Equal(false, Call("IsSetupForSecurity", "/security "));
            Assert.Equal(false, Call("IsSetupForSecurity", "assay.apr"));
        }

        [Fact]
        public void FileNamesAreMadeValidOrRejected()
        {
            // Trims surrounding spaces and turns slashes into hyphens while keeping colons; a name
            // made only of spaces is rejected.
            Assert.Equal("12-14-2026 9:30:00", WorkOutPlusWiz2Config.Program.MakeFilenameValid(" 12/14/2026 9:30:00 "));
            Assert.Throws<ArgumentException>(() => WorkOutPlusWiz2Config.Program.MakeFilenameValid("   "));
            Assert.Throws<ArgumentNullException>(() => WorkOutPlusWiz2Config.Program.CheckFilenameSyntax(null));
            Assert.Throws<ArgumentException>(() => WorkOutPlusWiz2Config.Program.CheckFilenameSyntax("a/b"));
        }

        [Fact]
        public void BackupsOfOneSecondAreNumbered()
        {
            var source = root.PathOf("WizUI.exe.config");
            File.WriteAllText(source, "config");
            // Backup names carry a time to the second, and a second backup in the same second gets
            // (1) before .config. Two calls can straddle a second boundary, so up to five attempts
            // are made.
            for (int attempt = 0; attempt < 5; attempt++)
            {
                var first = WorkOutPlusWiz2Config.Program.CopyFileAsBackup(source);
                var second = WorkOutPlusWiz2Config.Program.CopyFileAsBackup(source);
                Assert.StartsWith(root.Folder + "\\WizUI.exe (backed-up ", first);
                Assert.Equal("config", File.ReadAllText(second));
                // The test passes once both backups fall in the same second and the second name is
                // the first's with (1).
                if (second.Replace(")(1).config", ").config") == first)
                {
                    return;
                }
                // When the two fell in different seconds, no numbered backup of the first may
                // exist.
                Assert.False(File.Exists(first.Replace(").config", ")(1).config")));
            }
            // Five attempts in a row that each cross a second boundary fail the test.
            Assert.Fail("no two backups were made within one second");
        }
    }
}
