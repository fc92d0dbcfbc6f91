/*
 * Points an installed assay application's XML config at an external analysis program to run after
 * each assay, and can also switch an enhanced security mode on or off. Main checks for
 * administrator rights, reads an optional /security flag and protocol path, writes launcher batch
 * files, then calls UpdateWiz2Config. UpdateWiz2Config backs up and edits the config and sets the
 * shared data folder. It then either runs SetupForSecurity (local accounts and groups, folder
 * ACLs, preferences, Explorer menu verbs) or clears the security preferences and verbs. The edited
 * config is saved in place and copied under an OS-specific name, then the analysis program's main
 * executable is started. Any exception ends the run in a single error dialog.
 */
using MADMINLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;

namespace WorkOutPlusWiz2Config
{
    /// <summary>
    /// Every member is static and the class keeps no mutable state; the constants below fix the
    /// file paths, account names and registry verb names that the setup steps share.
    /// </summary>
    static class Program
    {
        private const string WizConfigFilePath = @"C:\Program Files\GalleVan Life Sciences\Wizard2\WizUI.exe.config";
        private const string BatchFileWorkOutPlusOn = "Wizard_WorkOutPlus_ON.bat";
        private const string BatchFileWorkOutPlusESOn = "Wizard_WorkOutPlus_ON_with_ES.bat";
        private const string WizCsvSecurityFolder = @"c:\ProgramData\GalleVan\WIZARD2";
        private const string ParentDataFolder = @"C:\Users\Public\Documents";
        private const string ParentDataFolderXP = @"C:\Documents and Settings\All Users\Documents";
        private const string ProtectedParentDataFolder = @"C:\ProgramData\Jalralia\Assay Data";
        private const string ProtectedSecurityManagerDataFolder = @"C:\ProgramData\Jalralia\Enhanced Security";
        private const string MantaSecurityConfigXmlFileName = @"MantaSecurity for Wizard.config.xml";
        private const string UsersFileName = "2410DADC-82D1-4c08-9125-22856D699023";
        private const string SecurityWindowsServiceExe = "WcfHostWindowsService.exe";
        /// <summary>
        /// Derived from WizConfigFilePath, so the batch files and the config copy always land in
        /// the same folder as the config being edited.
        /// </summary>
        private static string WizConfigFolder { get { return Path.GetDirectoryName(WizConfigFilePath); } }
        /// <summary>
        /// This folder belongs to the WizUser profile and exists only after that account has logged
        /// on once; SetupMantaSecurityTempFolderAccess depends on this.
        /// </summary>
        private const string WizUserTempFolder = @"C:\Users\WizUser\AppData\Local\Temp";

        const string GroupJalraliaSecurityUsers = "Jalralia Users";
        const string AccountJalraliaAssayDataUserName = "Jalralia Assay Data";
        const string AccountJalraliaAssayDataPassword = "<assay-data-account-password>";
        const string AccountJalraliaSecurityDataUserName = "Jalralia Security";
        const string AccountJalraliaSecurityDataPassword = "<security-data-account-password>";

        const string GroupGalleVanWizUsers = "WizUsers";
        const string AccountGalleVanWizUserUserName = "WizUser";
        const string WorkOutAutoLoginUserName = "WorkOut Anonymous";
        const string WorkOutAutoLoginPassword = "<auto-login-password>";

        /// <summary>
        /// These three strings are used as subkey names under each file type's shell key. They are
        /// written by AddFileOperationsForFile and deleted by RemoveFileOperationsForFile, so both
        /// must use the same values.
        /// </summary>
        const string secureCopyPaste = "Secure Copy + Paste";
        const string secureDelete = "Secure Delete";
        const string secureSeparator = "Secure Separator";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Every failure below, including the admin check and argument errors, is caught by the
            // single handler at the end and shown with its stack trace; nothing is retried.
            try
            {
                // The later steps write under Program Files, HKEY_CLASSES_ROOT, local accounts and
                // folder ACLs, all of which need an elevated administrator.
                if (!IsUserWinAdmin())
                {
                    throw new InvalidProgramException("Please re-run this tool under a Windows administrator account.");
                }

                string protocolFilePath = null;
                bool setupForSecurity = false;
                if (args.Length > 0)
                {
                    // With one argument it is only tested as the flag. A lone protocol path
                    // therefore gives setupForSecurity false and no protocol, which then falls
                    // back to the default template path.
                    if (args.Length == 1)
                    {
                        setupForSecurity = IsSetupForSecurity(args[0]);
                    }
                    else if (args.Length == 2)
                    {
                        // With two arguments the first must be the flag position and the second is
                        // the protocol file; a first argument other than /security just leaves
                        // security off.
                        setupForSecurity = IsSetupForSecurity(args[0]);
                        protocolFilePath = args[1];
                    }
                    else
                    {
                        throw new ArgumentException("Too many command line arguments.  Please launch this program with either no command line arguments or a specific WorkOut protocol to use.");
                    }
                }

                // Runs before any validation in UpdateWiz2Config, so the batch files are rewritten
                // even when the config update later throws.
                MakeBatchFiles();

                string mmainExe;
                // UpdateWiz2Config either returns true or throws, so the success dialog and launch
                // run exactly when the config was saved.
                if (UpdateWiz2Config(protocolFilePath, setupForSecurity, out mmainExe))
                {
                    string message = "The WIZARD² configuration file was successfully updated.\r\n\r\n" +
                                     "You may need to restart the WIZARD² software for changes to take effect.\r\n\r\n" +
                                     "WorkOut will now be launched to complete the configuration process.\r\n\r\n" +
                                     "*** If you have a WorkOut Plus USB dongle please insert it now and wait for the dongle light to remain lit before continuing.  (The light on the dongle will flash initially and after a period of up to 2 minutes the light will stop flashing and will then remain lit.)";

                    MessageBox.Show(message, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // The dialog is modal, so the main executable starts only after the user
                    // confirms, giving time for the dongle step described in the message.
                    Process.Start(mmainExe);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Writes one-line batch files next to the config that re-run this tool from the analysis
        /// program's install folder. The security variant, which adds " /security", is written only
        /// on Vista or later, matching the OS check that UpdateWiz2Config applies to the flag.
        /// </summary>
        private static void MakeBatchFiles()
        {
            // MantaPaths is constructed here outside the guarded try in UpdateWiz2Config, so if
            // construction fails here Main shows the raw exception rather than the install hint.
            var mantaObj = new MantaPaths();
            var wizConfigExePath = Path.Combine(mantaObj.InstalledDir, "WorkOutPlusWiz2Config.exe");
            // The path is quoted so that spaces in the install folder survive cmd parsing, e.g.
            // call "C:\Install Dir\WorkOutPlusWiz2Config.exe".
            var batchFileCommand = String.Format("call \"{0}\"", wizConfigExePath);
            var batchFile = Path.Combine(WizConfigFolder, BatchFileWorkOutPlusOn);
            File.WriteAllText(batchFile, batchFileCommand);

            if (IsWindowsVista7OrLater())
            {
                var batchFileES = Path.Combine(WizConfigFolder, BatchFileWorkOutPlusESOn);
                batchFileCommand += " /security";
                File.WriteAllText(batchFileES, batchFileCommand);
            }
        }

        /// <summary>
        /// True only when the current process token is in the built-in Administrators role; under
        /// UAC a non-elevated token reports false even for an admin account.
        /// </summary>
        private static bool IsUserWinAdmin()
        {
            var winIdentity = WindowsIdentity.GetCurrent();
            var winPrincipal = new WindowsPrincipal(winIdentity);
            return winPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Case-insensitive match on the exact text, so "/SECURITY" counts but "-security" or
        /// "/security " does not; anything else means false rather than an error.
        /// </summary>
        private static bool IsSetupForSecurity(string s)
        {
            return s.ToLower() == "/security";
        }

        /// <summary>
        /// Removes a file even when it is read-only or hidden by first resetting its attributes,
        /// since File.Delete refuses read-only files. A missing file is ignored, so callers use it
        /// to clear the way before XDocument.Save.
        /// </summary>
        public static void ZapFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Copies a file beside itself with a timestamp in the name and returns the new path. For
        /// WizUI.exe.config the copy becomes "WizUI.exe (backed-up &lt;time&gt;).config". The time
        /// is culture-formatted local time with characters such as ':' and '/' replaced by '-'.
        /// </summary>
        public static string CopyFileAsBackup(string sourceFilePath)
        {
            var backupFileName = string.Format("{0}\\{1} (backed-up {2}){3}",
                Path.GetDirectoryName(sourceFilePath),
                Path.GetFileNameWithoutExtension(sourceFilePath),
                MakeFilenameValid(DateTime.Now.ToLocalTime().ToString()),
                Path.GetExtension(sourceFilePath));

            var i = 1;
            // On a name clash a counter is appended, giving "(backed-up <time>)(1)", then "(2)"
            // and so on. The timestamp is recomputed each pass, and the loop stops at the first
            // free name.
            while (File.Exists(backupFileName))
            {
                backupFileName = string.Format("{0}\\{1} (backed-up {2})({4}){3}",
                    Path.GetDirectoryName(sourceFilePath),
                    Path.GetFileNameWithoutExtension(sourceFilePath),
                    MakeFilenameValid(DateTime.Now.ToLocalTime().ToString()),
                    Path.GetExtension(sourceFilePath),
                    i++);
            }

            // File.Copy is called without overwrite, but the loop above has already chosen a name
            // that did not exist.
            File.Copy(sourceFilePath, backupFileName);
            return backupFileName;
        }

        /// <summary>
        /// Trims the text and replaces every character from Path.GetInvalidFileNameChars with '-',
        /// so "a:b?c" becomes "a-b-c". The result is then validated, and empty or all-blank input
        /// throws ArgumentException instead of returning "".
        /// </summary>
        public static string MakeFilenameValid(string filePath)
        {
            filePath = filePath.Trim();

            char[] chArr = Path.GetInvalidFileNameChars();
            for (int i = 0; i < chArr.Length; ++i)
            {
                char ch = chArr[i];
                filePath = filePath.Replace(ch, '-');
            }

            CheckFilenameSyntax(filePath);
            return filePath;
        }

        /// <summary>
        /// The checks run in a fixed order: null, then empty, then invalid characters, then
        /// whitespace only. After MakeFilenameValid only the empty case can still fire, because
        /// trimming has already removed surrounding blanks.
        /// </summary>
        public static void CheckFilenameSyntax(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");
            if (filePath.Length == 0)
                throw new ArgumentException("Filename is empty.");
            if (filePath.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                throw new ArgumentException("Filename contains invalid characters.");
            if (filePath.Trim().Length == 0)
                throw new ArgumentException("Only blank characters in strFilename expected.");
        }

        /// <summary>
        /// Validates the OS, the protocol file and the config before making a backup, so a rejected
        /// run leaves the config untouched. The order after that matters: the folder and path
        /// settings are written to the XML in memory, security is set up or torn down, and only
        /// then is the file replaced and copied. mmainExe is set only on success.
        /// </summary>
        private static bool UpdateWiz2Config(string newProtocolFilePath, bool setupForSecurity, out string mmainExe)
        {
            // Security mode is refused before anything is written when the OS major version is 5
            // or lower.
            if (setupForSecurity && !IsWindowsVista7OrLater())
            {
                throw new InvalidProgramException("Security settings cannot be configured with Windows XP.  No changes have been applied.");
            }

            // A null or empty path means use the default template path built below, so only a
            // supplied path is checked for existence.
            if (!String.IsNullOrEmpty(newProtocolFilePath))
            {
                if (!File.Exists(newProtocolFilePath))
                {
                    throw new FileNotFoundException(String.Format("The WorkOut protocol file could not be found at {0}.", newProtocolFilePath));
                }
            }

            if (!File.Exists(WizConfigFilePath))
            {
                throw new FileNotFoundException(String.Format("The WIZARD² configuration file could not be found at {0}.\r\n\r\nPlease check WIZARD² software is installed.", WizConfigFilePath));
            }

            // Make a backup copy
            CopyFileAsBackup(WizConfigFilePath);

            // Both setting nodes are looked up by name under the application settings section, and
            // a missing one aborts with a message naming the file before any edit is made.
            var doc = XDocument.Load(WizConfigFilePath);

            var afterAssayExePath = doc.XPathSelectElement("/configuration/applicationSettings/PKI.Wizard.WizCpmCalc.Properties.Settings/setting[@name='AfterAssayExePath']/value");
            if (afterAssayExePath == null)
            {
                throw new InvalidProgramException(String.Format("AfterAssayExePath element not found in {0}", WizConfigFilePath));
            }

            var afterAssayExeParameters = doc.XPathSelectElement("/configuration/applicationSettings/PKI.Wizard.WizCpmCalc.Properties.Settings/setting[@name='AfterAssayExeParameters']/value");
            if (afterAssayExeParameters == null)
            {
                throw new InvalidProgramException(String.Format("AfterAssayExeParameters element not found in {0}", WizConfigFilePath));
            }

            MantaPaths mantaPaths;
            try
            {
                // Any failure constructing MantaPaths is reported as the analysis program not
                // being installed, and the original exception is discarded.
                mantaPaths = new MantaPaths();
            }
            catch (Exception)
            {
                throw new InvalidProgramException("Check that WorkOut Plus is installed before using this tool.  ");
            }

            // Chooses and creates the shared data parent folder and stores it on mantaPaths before
            // the preferences are written below.
            SetupWorkOutParentFolder(mantaPaths, setupForSecurity);

            // Done to accommodate spaces in any part of the path
            afterAssayExePath.Value = String.Format("\"{0}\"", mantaPaths.MRunResExe);

            // The doubled braces survive String.Format as a literal "{1}". With ProtocolsDir
            // "C:\P" this gives "C:\P\{1}.apr", a token left in the setting rather than a real
            // file.
            var protocolFilePathToUse = String.IsNullOrEmpty(newProtocolFilePath)
                ? String.Format("{0}\\{{1}}.apr", mantaPaths.ProtocolsDir)
                : newProtocolFilePath;

            // Done to accommodate spaces in any part of the path
            var commandLine = String.Format("\"{0}\" \"{1}\" /exit", 
                protocolFilePathToUse,
                "{0}");

            // /autologin is added only in security mode, matching the auto-login account and
            // password that SetupMantaPreferencesForSecurity stores.
            if (setupForSecurity)
            {
                commandLine += " /autologin";
            }

            afterAssayExeParameters.Value = commandLine;

            var mantaPreferences = new MantaPreferences();
            if (setupForSecurity)
            {
                SetupForSecurity(mantaPaths, mantaPreferences, doc);
            }
            else
            {
                // Without /security, an earlier security setup is undone: the preference flags are
                // cleared and the shell verbs removed. Nothing happens if security was never on.
                if (mantaPreferences.UseSecurity)
                {
                    MessageBox.Show("Enhanced Security mode was previously enabled and will now be removed.  Data will no longer be protected with Enhanced Security.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SetupMantaPreferencesForSecurity(mantaPaths, mantaPreferences, false);
                    RemoveSecureFileOperations();
                }
            }

            // The old file is deleted first so the save cannot fail on a read-only attribute; a
            // backup already exists from the earlier copy.
            ZapFile(WizConfigFilePath);
            doc.Save(WizConfigFilePath);

            // Save a wiz config which the shortcut can use
            File.Copy(WizConfigFilePath, GetWizConfigCopyFilePath(), true);

            mmainExe = mantaPaths.MMainExe;

            return true;
        }

        /// <summary>
        /// Returns the path of the config copy in the config folder: a _v2_ name on Vista or later
        /// and a _v1_ name otherwise.
        /// </summary>
        private static string GetWizConfigCopyFilePath()
        {
            string wizConsoleFileName;
            if (IsWindowsVista7OrLater())
            {
                wizConsoleFileName = "WorkOutPlus_v2_WizUI.exe.config";
            }
            else
            {
                wizConsoleFileName = "WorkOutPlus_v1_WizUI.exe.config";
            }

            return Path.Combine(WizConfigFolder, wizConsoleFileName);
        }

        /// <summary>
        /// Compares only the major OS version: XP reports 5.x and gives false, while Vista (6.0), 7
        /// (6.1) and later give true.
        /// </summary>
        private static bool IsWindowsVista7OrLater()
        {
            return Environment.OSVersion.Version.Major > 5;
        }

        /// <summary>
        /// Security mode always uses ProtectedParentDataFolder. Otherwise the Public Documents
        /// folder is used on Vista or later and the All Users Documents folder on XP, where WizUser
        /// is first given full control of it. The chosen folder is created if needed and stored on
        /// mantaPaths.
        /// </summary>
        private static void SetupWorkOutParentFolder(MantaPaths mantaPaths, bool setupForSecurity)
        {
            string parentDataFolderToUse;
            if (setupForSecurity)
            {
                parentDataFolderToUse = ProtectedParentDataFolder;
            }
            else
            {
                var isWindowsVista7OrLater = IsWindowsVista7OrLater();
                parentDataFolderToUse = isWindowsVista7OrLater ? ParentDataFolder : ParentDataFolderXP;

                if (!isWindowsVista7OrLater)
                {
                    // A null denied account means ProtectFolder only adds an allow rule here and
                    // no deny rules.
                    ProtectFolder(ParentDataFolderXP, AccountGalleVanWizUserUserName, null, false);
                }
            }
            EnsureFolderExists(parentDataFolderToUse);

            mantaPaths.ParentDataDirForAllUsers = parentDataFolderToUse;
        }

        /// <summary>
        /// The accounts and groups are created first because the ACL steps that follow name those
        /// accounts, and a rule for an account that cannot be resolved fails when the ACL is
        /// applied. The config edits and preferences come before the folder and temp-folder grants,
        /// and the Explorer verbs come last.
        /// </summary>
        private static void SetupForSecurity(MantaPaths mantaPaths, MantaPreferences mantaPreferences, XDocument xDoc)
        {
            SetupUserGroups();
            SetupWizUIExeConfig(xDoc);
            SetupMantaPreferencesForSecurity(mantaPaths, mantaPreferences, true);

            SetupProtectedAssayDataFolderAccess();

            SetupProtectedSecurityManagerDataFolderAccess();

            SetupMantaSecurityTempFolderAccess(mantaPaths);

            SetupSecureFileOperations(mantaPaths);
        }

        /// <summary>
        /// Undoes SetupSecureFileOperations for the same four file type keys in HKEY_CLASSES_ROOT.
        /// </summary>
        private static void RemoveSecureFileOperations()
        {
            RemoveFileOperationsForFile("aprfile");
            RemoveFileOperationsForFile("arsfile");
            RemoveFileOperationsForFile("mlofile");
            RemoveFileOperationsForFile("daqfile");
        }

        /// <summary>
        /// DeleteSubKeyTree throws when a named subkey is absent, so this expects all three verb
        /// keys to exist, as left by AddFileOperationsForFile.
        /// </summary>
        private static void RemoveFileOperationsForFile(string name)
        {
            using (var regKey = GetRegistryKeyForShell(name))
            {
                regKey.DeleteSubKeyTree(secureCopyPaste);
                regKey.DeleteSubKeyTree(secureDelete);
                regKey.DeleteSubKeyTree(secureSeparator);
            }
        }

        /// <summary>
        /// Adds the secure copy and secure delete context-menu verbs, plus a separator entry, to
        /// each of the four file types, all pointing at tools in the install folder.
        /// </summary>
        private static void SetupSecureFileOperations(MantaPaths mantaPaths)
        {
            var installFolder = mantaPaths.InstalledDir;
            AddFileOperationsForFile(installFolder, "aprfile");
            AddFileOperationsForFile(installFolder, "arsfile");
            AddFileOperationsForFile(installFolder, "mlofile");
            AddFileOperationsForFile(installFolder, "daqfile");
        }

        private static void AddFileOperationsForFile(string installFolder, string name)
        {
            // Windows Explorer replaces %1 with the clicked file's path. Both the exe and %1 are
            // quoted so that spaces in either survive.
            var dupCmdLine = String.Format("\"{0}\\SecureFileOp.exe\" /duplicate \"%1\"", installFolder);
            var delCmdLine = String.Format("\"{0}\\SecureFileOp.exe\" /delete \"%1\"", installFolder);
            var icon = Path.Combine(installFolder, "SecurityManager.exe");

            using (var regKey = GetRegistryKeyForShell(name))
            {
                CreateCommandKey(regKey, secureCopyPaste, dupCmdLine, icon);
                CreateCommandKey(regKey, secureDelete, delCmdLine, icon);

                // The separator key gets only a CommandFlags DWORD and no command subkey.
                using (var sep = regKey.CreateSubKey(secureSeparator))
                {
                    sep.SetValue("CommandFlags", 0x08, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Creates or reopens a verb key under a shell key, limits it to single selection, sets its
        /// icon, and writes the command line as the default value of its "command" subkey. Because
        /// CreateSubKey reuses existing keys, a rerun overwrites the values rather than failing.
        /// </summary>
        private static void CreateCommandKey(RegistryKey key, string name, string cmdLine, string icon)
        {
            using (var secureKey = key.CreateSubKey(name))
            {
                secureKey.SetValue("MultiSelectModel", "Single");
                secureKey.SetValue("Icon", icon);
                using (var secureCmd = secureKey.CreateSubKey("command"))
                {
                    secureCmd.SetValue("", cmdLine);
                }
            }
        }

        private static RegistryKey GetRegistryKeyForShell(string file)
        {
            var regKey = Registry.ClassesRoot.OpenSubKey(String.Format("{0}\\shell", file), true);
            if (regKey == null)
            {
                throw new InvalidProgramException(String.Format("Cannot find registry key {0}", file));
            }
            return regKey;
        }

        /// <summary>
        /// Uses the local machine's account store, not a domain, and disposes the context after
        /// both groups have been handled.
        /// </summary>
        private static void SetupUserGroups()
        {
            using (var context = new PrincipalContext(ContextType.Machine))
            {
                SetupJalraliaSecurityGroup(context);

                SetupWizUsersGroupMembers(context);
            }
        }

        /// <summary>
        /// Grants the assay-data account full control of the WizUser temp folder and then of
        /// mantaPaths.TempDir. If the first grant fails, the user is told to log on once as
        /// WizUser, and the exception is rethrown so the second grant and the rest of
        /// SetupForSecurity are skipped.
        /// </summary>
        private static void SetupMantaSecurityTempFolderAccess(MantaPaths mantaPaths)
        {
            try
            {
                AddFullControlToFolder(WizUserTempFolder);
            }
            catch (Exception)
            {
                var error = String.Format("There was a problem accessing the folder {0}.  This might be because the WizUser account has not yet been used.  Please log in to Windows using the WizUser account and then log out and then try using this tool again (from the Administrator account).", WizUserTempFolder);
                MessageBox.Show(error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw;
            }

            AddFullControlToFolder(mantaPaths.TempDir);
        }

        /// <summary>
        /// Adds an allow rule giving AccountJalraliaAssayDataUserName full control that is
        /// inherited by subfolders and files. Existing rules are kept because the new rule is
        /// merged into the folder's current ACL.
        /// </summary>
        private static void AddFullControlToFolder(string folder)
        {
            var di = new DirectoryInfo(folder);
            var ds = di.GetAccessControl();
            ds.AddAccessRule(new FileSystemAccessRule(AccountJalraliaAssayDataUserName,
                                                      FileSystemRights.FullControl,
                                                      InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                      PropagationFlags.None,
                                                      AccessControlType.Allow));
            di.SetAccessControl(ds);
        }

        /// <summary>
        /// Returns null when an account with that SAM name already exists, so callers can tell a
        /// newly created account from an existing one. New accounts get a fixed password that never
        /// expires and that the user cannot change, and they are saved at once.
        /// </summary>
        private static UserPrincipal CreateNewUser(PrincipalContext context, string username, string password, string description)
        {
            var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username);
            if (user != null) return null; // already exists
            var newUser = new UserPrincipal(context)
            {
                Name = username,
                DisplayName = username,
                Description = description,
                UserCannotChangePassword = true,
                PasswordNeverExpires = true
            };
            newUser.SetPassword(password);
            newUser.Save();
            return newUser;
        }

        /// <summary>
        /// Account creation is keyed on whether the assay-data account is already a member, so a
        /// rerun after success does nothing. Only accounts this call actually creates are added to
        /// the group, because CreateNewUser returns null for existing ones.
        /// </summary>
        private static void SetupJalraliaSecurityGroup(PrincipalContext context)
        {
            var group = GetOrCreateGroup(context, GroupJalraliaSecurityUsers, "Jalralia Security Accounts");
            
            var hasSecurityAssayDataUser = group.Members.FirstOrDefault(x => x.Name == AccountJalraliaAssayDataUserName) != null;
            if (!hasSecurityAssayDataUser)
            {
                var principalAssayData = CreateNewUser(context, AccountJalraliaAssayDataUserName, AccountJalraliaAssayDataPassword, "Jalralia Assay Data Account");
                var principalSecurityData = CreateNewUser(context, AccountJalraliaSecurityDataUserName, AccountJalraliaSecurityDataPassword, "Jalralia Security Data Account");
                if (principalAssayData != null) group.Members.Add(principalAssayData);
                if (principalSecurityData != null) group.Members.Add(principalSecurityData);
                group.Save();
            }
        }

        private static void SetupWizUsersGroupMembers(PrincipalContext context)
        {
            var group = GetOrCreateGroup(context, GroupGalleVanWizUsers, "WIZARD Users");
            // The auto-login account is added to the group only in the run that creates it; if it
            // already exists, membership is left as it is.
            var workOutLoginUser = CreateNewUser(context, WorkOutAutoLoginUserName, WorkOutAutoLoginPassword, "WorkOut anonymous account used for auto-login");
            if (workOutLoginUser != null)
            {
                group.Members.Add(workOutLoginUser);
                group.Save();
            }
        }

        /// <summary>
        /// Returns the named group or, when none exists, a new in-memory GroupPrincipal that is
        /// stored only when the caller later calls Save.
        /// </summary>
        private static GroupPrincipal GetOrCreateGroup(PrincipalContext context, string groupName, string description)
        {
            var group = GroupPrincipal.FindByIdentity(context, groupName);
            if (group == null)
            {
                group = new GroupPrincipal(context, groupName);
            }
            return group;
        }

        private static void SetupProtectedAssayDataFolderAccess()
        {
            // The assay-data account gets full control. WizUser may read and list but is denied
            // writing, deleting and changing permissions.
            ProtectFolder(ProtectedParentDataFolder, AccountJalraliaAssayDataUserName, AccountGalleVanWizUserUserName, true);
        }

        private static void SetupProtectedSecurityManagerDataFolderAccess()
        {
            // The security-data account gets full control, and WizUser is denied the same rights
            // but gets no read allow here.
            ProtectFolder(ProtectedSecurityManagerDataFolder, AccountJalraliaSecurityDataUserName, AccountGalleVanWizUserUserName, false);
        }

        /// <summary>
        /// Adds an inherited full-control allow rule for one account. When a second account is
        /// named, that account optionally gets an inherited ReadData (list) allow and then a deny
        /// rule covering write, append, attribute, execute, delete, permission and ownership
        /// changes. Windows checks deny entries before allow entries, so these denials hold even if
        /// the account is allowed elsewhere. The folder is created first if needed.
        /// </summary>
        private static void ProtectFolder(string folderToProtect, string accountFullAccessAllowed, string accountDenied, bool allowDeniedToList)
        {
            EnsureFolderExists(folderToProtect);
            var di = new DirectoryInfo(folderToProtect);
            var ds = di.GetAccessControl();
            ds.AddAccessRule(new FileSystemAccessRule(accountFullAccessAllowed,
                                                      FileSystemRights.FullControl,
                                                      InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                      PropagationFlags.None,
                                                      AccessControlType.Allow));

            if (!String.IsNullOrEmpty(accountDenied))
            {
                if (allowDeniedToList)
                {
                    ds.AddAccessRule(new FileSystemAccessRule(accountDenied,
                                                              FileSystemRights.ReadData,
                                                              InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                              PropagationFlags.None,
                                                              AccessControlType.Allow));
                }

                ds.AddAccessRule(new FileSystemAccessRule(accountDenied,
                                                          FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ChangePermissions | FileSystemRights.TakeOwnership,
                                                          InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                          PropagationFlags.None,
                                                          AccessControlType.Deny));
            }
            di.SetAccessControl(ds);
        }

        private static void StartWindowsService()
        {
            // Targets the service named "hostwindowsservice" on the local machine; Start throws if
            // it is missing or not in a startable state.
            var sc = new ServiceController
            {
                MachineName = ".",
                ServiceName = "hostwindowsservice"
            };
            sc.Start();
        }

        /// <summary>
        /// Installs the service executable from the install folder through the same helper
        /// installutil uses. Errors are shown and swallowed so the caller carries on.
        /// </summary>
        private static void InstallSecurityWindowsService(MantaPaths mantaPaths)
        {
            var exe = Path.Combine(mantaPaths.InstalledDir, SecurityWindowsServiceExe);
            var args = new string[] { exe };

            try
            {
                ManagedInstallerClass.InstallHelper(args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error installing Security Windows Service");
            }
        }

        /// <summary>
        /// Rewrites a users XML file so it holds fresh Administrator and WizUser entries plus, when
        /// different, an entry for the current Windows user. Existing entries with those names are
        /// removed first, so reruns do not duplicate them. WizUser's Group attribute equals the Id
        /// of the first group written by SetupWizardAuthorisationGroups.
        /// </summary>
        private static void SetupWizardUsers(string usersFilePath)
        {
            var userXDoc = XDocument.Load(usersFilePath);
            var users = userXDoc.XPathSelectElement("/Users");

            RemoveIfExists(users.XPathSelectElement("User[@UserName='Administrator']"));
            RemoveIfExists(users.XPathSelectElement("User[@UserName='WizUser']"));

            var adminUser = XElement.Parse(CreateAdminString("Administrator"));
            var workOutUser = XElement.Parse("<User UserName='WizUser' FullName='WIZARD2 Standard User' Password='' Enabled='true' Locked='false' Group='4d2e44b7-251e-43bc-9dff-29dfc7275dd7' Level='User' LastPasswordChange='2012-10-08T13:01:54.302464Z'><PasswordHistory /></User>");
            users.Add(adminUser);
            users.Add(workOutUser);

            var currentWindowsUserName = GetCurrentWindowsUserName();
            // The name comparison is case-sensitive, so "administrator" is treated as another user
            // and gets its own entry.
            if (currentWindowsUserName != "Administrator")
            {
                // The name is placed inside single quotes in the XPath, so it must not contain a
                // single quote itself.
                RemoveIfExists(users.XPathSelectElement(String.Format("User[@UserName='{0}']", currentWindowsUserName)));
                users.Add(XElement.Parse(CreateAdminString(currentWindowsUserName)));
            }

            ZapFile(usersFilePath);
            userXDoc.Save(usersFilePath);
        }

        /// <summary>
        /// Builds a user element with the given name as both UserName and FullName, in group
        /// 'Unrestricted' at level SystemAdministrator. The name goes into a single-quoted
        /// attribute, so an apostrophe would make XElement.Parse fail.
        /// </summary>
        private static string CreateAdminString(string adminName)
        {
            return String.Format("<User UserName='{0}' FullName='{0}' Password='' Enabled='true' Locked='false' Group='Unrestricted' Level='SystemAdministrator' LastPasswordChange='2012-10-08T13:01:54.2924496Z'><PasswordHistory /></User>", adminName);
        }

        /// <summary>
        /// Strips the domain or machine prefix: "PC\alice" becomes "alice". With no backslash,
        /// IndexOf returns -1 and the whole name is kept.
        /// </summary>
        private static string GetCurrentWindowsUserName()
        {
            var currentIdentity = WindowsIdentity.GetCurrent();
            return currentIdentity.Name.Substring(currentIdentity.Name.IndexOf("\\") + 1);
        }

        private static void RemoveIfExists(XElement element)
        {
            if (element != null)
            {
                element.Remove();
            }
        }

        /// <summary>
        /// Replaces two permission groups, identified by fixed Ids, with the definitions below, so
        /// reruns stay idempotent. The two differ only in CreateProtocol, EditProtocol,
        /// EditProtocolAdvanced and EditTransforms, which are true in the first and false in the
        /// second; all other operations match.
        /// </summary>
        private static void SetupWizardAuthorisationGroups(string authorisationGroupsFilePath)
        {
            var agXDoc = XDocument.Load(authorisationGroupsFilePath);
            var authGroups = agXDoc.XPathSelectElement("/AuthorisationGroups");

            var adminGroup = authGroups.XPathSelectElement("Group[@Id='4a0cf322-d60c-4471-8b13-6214b1fb8822']");
            if (adminGroup != null)
            {
                adminGroup.Remove();
            }

            var workOutGroup = authGroups.XPathSelectElement("Group[@Id='4d2e44b7-251e-43bc-9dff-29dfc7275dd7']");
            if (workOutGroup != null)
            {
                workOutGroup.Remove();
            }

            var groupWorkOutString = "<Group Id='4d2e44b7-251e-43bc-9dff-29dfc7275dd7' Name='WIZARD² General' Description='Create/run/edit settings'><Definition Id='AuthorisationsGeneral'><Operation Id='CreateProtocol' Value='true' /><Operation Id='RunProtocol' Value='true' /><Operation Id='EditProtocol' Value='true' /><Operation Id='EditProtocolAdvanced' Value='true' /><Operation Id='OpenProtocol' Value='true' /><Operation Id='CreateLayout' Value='true' /><Operation Id='EditLayout' Value='true' /><Operation Id='OpenLayout' Value='true' /><Operation Id='OpenReadConfiguration' Value='true' /><Operation Id='CreateReadConfiguration' Value='true' /><Operation Id='OpenResults' Value='true' /><Operation Id='PurgeVersions' Value='false' /></Definition><Definition Id='AuthorisationsAnalysis'><Operation Id='EditTransforms' Value='true' /><Operation Id='ExportData' Value='true' /><Operation Id='SpecifySampleIDs' Value='true' /><Operation Id='EditSampleIDs' Value='false' /></Definition><Definition Id='DataImport'><Operation Id='Import' Value='true' /><Operation Id='ImportFromAnyFolder' Value='false' /><Operation Id='ImportFromApprovedFolder' Value='true' /></Definition><Definition Id='ParentDirectoryDataFiles'><Operation Id='Edit' Value='false' /><Operation Id='AnyFolder' Value='false' /><Operation Id='ApprovedFolder' Value='true' /></Definition><Definition Id='Instrumentation'><Operation Id='SelectDriver' Value='false' /></Definition></Group>";
            authGroups.Add(XElement.Parse(groupWorkOutString));

            var groupAdminString = "<Group Id='4a0cf322-d60c-4471-8b13-6214b1fb8822' Name='WIZARD² Restricted' Description='Run and review only'><Definition Id='AuthorisationsGeneral'><Operation Id='CreateProtocol' Value='false' /><Operation Id='RunProtocol' Value='true' /><Operation Id='EditProtocol' Value='false' /><Operation Id='EditProtocolAdvanced' Value='false' /><Operation Id='OpenProtocol' Value='true' /><Operation Id='CreateLayout' Value='true' /><Operation Id='EditLayout' Value='true' /><Operation Id='OpenLayout' Value='true' /><Operation Id='OpenReadConfiguration' Value='true' /><Operation Id='CreateReadConfiguration' Value='true' /><Operation Id='OpenResults' Value='true' /><Operation Id='PurgeVersions' Value='false' /></Definition><Definition Id='AuthorisationsAnalysis'><Operation Id='EditTransforms' Value='false' /><Operation Id='ExportData' Value='true' /><Operation Id='SpecifySampleIDs' Value='true' /><Operation Id='EditSampleIDs' Value='false' /></Definition><Definition Id='DataImport'><Operation Id='Import' Value='true' /><Operation Id='ImportFromAnyFolder' Value='false' /><Operation Id='ImportFromApprovedFolder' Value='true' /></Definition><Definition Id='ParentDirectoryDataFiles'><Operation Id='Edit' Value='false' /><Operation Id='AnyFolder' Value='false' /><Operation Id='ApprovedFolder' Value='true' /></Definition><Definition Id='Instrumentation'><Operation Id='SelectDriver' Value='false' /></Definition></Group>";
            authGroups.Add(XElement.Parse(groupAdminString));

            ZapFile(authorisationGroupsFilePath);
            authGroups.Save(authorisationGroupsFilePath);
        }

        /// <summary>
        /// Switches authentication to the Windows library and saves the file. It then returns the
        /// AuthorisationGroupsConfig value resolved against the config's folder, so "groups.xml" in
        /// C:\X\a.xml becomes C:\X\groups.xml, while an absolute value is returned unchanged.
        /// </summary>
        private static string SetupMantaConfigFile(string mantaConfigFileName)
        {
            if (!File.Exists(mantaConfigFileName))
            {
                throw new FileNotFoundException(mantaConfigFileName);
            }

            var xDoc = XDocument.Load(mantaConfigFileName);

            // A missing element surfaces as a null dereference and is reported as a format error.
            // The authorisation lookup happens after the save, so a failure there leaves the
            // authentication change already written.
            try
            {
                var appSettings = xDoc.XPathSelectElement("/configuration/appSettings");

                var authAssembly = appSettings.XPathSelectElement("add[@key='AuthenticationAssembly']");
                var authClass = appSettings.XPathSelectElement("add[@key='AuthenticationClass']");

                authAssembly.Attribute("value").Value = "WindowsAuthenticationLibrary";
                authClass.Attribute("value").Value = "WindowsAuthenticationLibrary.WindowsAuthentication";

                ZapFile(mantaConfigFileName);
                xDoc.Save(mantaConfigFileName);

                var authorisationGroupsConfigFile = appSettings.XPathSelectElement("add[@key='AuthorisationGroupsConfig']");
                var authorisationGroupsConfigPath = authorisationGroupsConfigFile.Attribute("value").Value;
                return Path.Combine(Path.GetDirectoryName(mantaConfigFileName), authorisationGroupsConfigPath);
            }
            catch (Exception)
            {
                throw new InvalidProgramException(String.Format("{0} is not in expected format", mantaConfigFileName));
            }
        }

        /// <summary>
        /// Replaces the EnableStatliaCSV and StatliaCSVPath settings with True and
        /// WizCsvSecurityFolder, removing any old copy first so each appears once, and creates that
        /// folder. The change is only in memory until UpdateWiz2Config saves the document.
        /// </summary>
        private static void SetupWizUIExeConfig(XDocument xDoc)
        {
            var element = xDoc.XPathSelectElement("/configuration/applicationSettings/PKI.Wizard.WizCpmCalc.Properties.Settings");
            if (element == null)
            {
                throw new InvalidProgramException("Configuration file does not contain element: /configuration/applicationSettings/PKI.Wizard.WizCpmCalc.Properties.Settings");
            }

            var ownElement = element.XPathSelectElement("setting[@name='EnableStatliaCSV']");
            if (ownElement != null)
            {
                ownElement.Remove();
            }

            const string COMMENT_TEXT = " Regardless of the naming of this setting - this setting has been utilised for WorkOut Plus Security integration. ";

            // The XComment is a child of the new setting element, so it is written inside it just
            // before the value element.
            element.Add(
                new XElement(
                    "setting",
                    new XComment(COMMENT_TEXT),
                    new XAttribute("name", "EnableStatliaCSV"),
                    new XAttribute("serializeAs", "String"),
                    new XElement(
                        "value",
                        "True"
                        )
                    )
                );

            ownElement = element.XPathSelectElement("setting[@name='StatliaCSVPath']");
            if (ownElement != null)
            {
                ownElement.Remove();
            }

            element.Add(
                new XElement(
                    "setting",
                    new XComment(COMMENT_TEXT),
                    new XAttribute("name", "StatliaCSVPath"),
                    new XAttribute("serializeAs", "String"),
                    new XElement(
                        "value",
                        WizCsvSecurityFolder
                    )
                )
            );

            EnsureFolderExists(WizCsvSecurityFolder);
        }

        /// <summary>
        /// The four flags follow useSecurity both ways. The paths, auto-login credentials and
        /// security file settings are written only when enabling, so disabling leaves their
        /// previous values in place.
        /// </summary>
        private static void SetupMantaPreferencesForSecurity(MantaPaths mantaPaths, MantaPreferences mantaPreferences, bool useSecurity)
        {
            mantaPreferences.UseSecurity = useSecurity;
            mantaPreferences.ImpersonateForAssayData = useSecurity;

            mantaPreferences.OverrideImportFilePathWithApprovedFolder = useSecurity;
            mantaPreferences.DeleteImportedRawIfInApprovedFolder = useSecurity;
            if (useSecurity)
            {
                mantaPreferences.ApprovedFolderDataParent = mantaPaths.ParentDataDir;
                mantaPreferences.ApprovedFolderImport = WizCsvSecurityFolder;

                mantaPreferences.AutoLoginUsername = WorkOutAutoLoginUserName;
                mantaPreferences.AutoLoginPassword = WorkOutAutoLoginPassword;

                mantaPreferences.SecurityDataFolder = ProtectedSecurityManagerDataFolder;
                mantaPreferences.SecurityConfigFile = MantaSecurityConfigXmlFileName;
            }
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders, so deep paths such as the
        /// ProgramData targets need no separate steps.
        /// </summary>
        private static void EnsureFolderExists(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}
