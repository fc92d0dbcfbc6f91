// Stand-in for the host analysis application's administration library (MADMINLib): its paths and
// preferences objects, which the plug-in and the configuration program create with new. All the
// folders lie under one folder named by the environment variable MANTA_ROOT, and what is set is
// kept in text files there, so that a later run reads it back. Windows impersonation is not
// rebuilt: ImpersonationForAssayData and ImpersonationForAssayDataEnd do nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MADMINLib
{
    /// <summary>
    /// Name=Value lines in a file under MANTA_ROOT.
    /// </summary>
    internal class SettingsFile
    {
        internal const string RootVariable = "MANTA_ROOT";

        private readonly string path;

        internal SettingsFile(string fileName)
        {
            path = Path.Combine(Root, fileName);
        }

        internal static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable(RootVariable);
                if (string.IsNullOrEmpty(root))
                {
                    throw new InvalidOperationException(RootVariable + " is not set: it names the folder of the installation.");
                }
                return Path.GetFullPath(root);
            }
        }

        private Dictionary<string, string> ReadAll()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(path).Where(line => line.Contains("="))
                .ToDictionary(line => line.Substring(0, line.IndexOf('=')), line => line.Substring(line.IndexOf('=') + 1));
        }

        internal string Get(string name, string defaultValue = "")
        {
            string value;
            return ReadAll().TryGetValue(name, out value) ? value : defaultValue;
        }

        internal void Set(string name, object value)
        {
            var all = ReadAll();
            all[name] = Convert.ToString(value);
            File.WriteAllLines(path, all.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public class MantaPaths
    {
        private readonly SettingsFile settings = new SettingsFile("MantaPaths.txt");

        public string InstalledDir { get { return Path.Combine(SettingsFile.Root, "Installed"); } }

        public string MyAssaysDir { get { return Path.Combine(SettingsFile.Root, "MyAssays"); } }

        public string ProtocolsDir { get { return Path.Combine(MyAssaysDir, "Protocols"); } }

        public string TempDir { get { return Path.Combine(SettingsFile.Root, "Temp"); } }

        /// <summary>The host's run-results program, which WIZARD² starts after an assay.</summary>
        public string MRunResExe { get { return Path.Combine(InstalledDir, "MRunRes.exe"); } }

        /// <summary>The host's main program: the host stand-in's MMain.</summary>
        public string MMainExe { get { return Path.Combine(InstalledDir, "MMain.exe"); } }

        /// <summary>The parent folder of the assay data, as last set for all users.</summary>
        public string ParentDataDir { get { return settings.Get("ParentDataDir", Path.Combine(SettingsFile.Root, "Data")); } }

        public string ParentDataDirForAllUsers { set { settings.Set("ParentDataDir", value); } }
    }

    public class MantaPreferences
    {
        private readonly SettingsFile settings = new SettingsFile("MantaPreferences.txt");

        private bool GetFlag(string name) { return bool.Parse(settings.Get(name, "False")); }

        public bool UseSecurity { get { return GetFlag("UseSecurity"); } set { settings.Set("UseSecurity", value); } }

        public bool ImpersonateForAssayData { get { return GetFlag("ImpersonateForAssayData"); } set { settings.Set("ImpersonateForAssayData", value); } }

        public bool OverrideImportFilePathWithApprovedFolder { get { return GetFlag("OverrideImportFilePathWithApprovedFolder"); } set { settings.Set("OverrideImportFilePathWithApprovedFolder", value); } }

        public bool DeleteImportedRawIfInApprovedFolder { get { return GetFlag("DeleteImportedRawIfInApprovedFolder"); } set { settings.Set("DeleteImportedRawIfInApprovedFolder", value); } }

        public string ApprovedFolderDataParent { get { return settings.Get("ApprovedFolderDataParent"); } set { settings.Set("ApprovedFolderDataParent", value); } }

        public string ApprovedFolderImport { get { return settings.Get("ApprovedFolderImport"); } set { settings.Set("ApprovedFolderImport", value); } }

        public string AutoLoginUsername { get { return settings.Get("AutoLoginUsername"); } set { settings.Set("AutoLoginUsername", value); } }

        public string AutoLoginPassword { get { return settings.Get("AutoLoginPassword"); } set { settings.Set("AutoLoginPassword", value); } }

        public string SecurityDataFolder { get { return settings.Get("SecurityDataFolder"); } set { settings.Set("SecurityDataFolder", value); } }

        public string SecurityConfigFile { get { return settings.Get("SecurityConfigFile"); } set { settings.Set("SecurityConfigFile", value); } }

        public void ImpersonationForAssayData(string filePath)
        {
        }

        public void ImpersonationForAssayDataEnd()
        {
        }
    }
}
