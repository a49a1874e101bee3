using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerDiffConvert
{
    /// <summary>
    /// Converter of Statemate models, set up with the folder of the Statemate installation it
    /// converts with.
    /// </summary>
    public interface IPowerDiffConvert
    {
        /// <summary>
        /// True when the stored Statemate folder exists
        /// </summary>
        bool SetupComplete { get; }

        /// <summary>
        /// Let the user choose the Statemate folder, and store it
        /// </summary>
        void setupPowerDiffConvert();
    }

    /// <summary>
    /// Keeps the converter's setting, the Statemate installation folder, in the current user's
    /// registry.
    /// </summary>
    public class PowerDiffConvert : IPowerDiffConvert
    {
        internal const string SettingsKey_c = @"Software\Belnetia\PowerDiff";
        internal const string StatemateFolderValue_c = "StatemateFolder";

        public bool SetupComplete
        {
            get
            {
                string statemateFolder = getStatemateFolder();
                return !string.IsNullOrEmpty(statemateFolder) && Directory.Exists(statemateFolder);
            }
        }

        /// <summary>
        /// Shows a folder dialog starting at the stored folder. OK stores the chosen folder, Cancel
        /// changes nothing.
        /// </summary>
        public void setupPowerDiffConvert()
        {
            using (var folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = @"Select the folder of the Statemate installation for PowerDiffConvert";
                folderDialog.SelectedPath = getStatemateFolder() ?? string.Empty;
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    using (RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(SettingsKey_c))
                    {
                        settingsKey.SetValue(StatemateFolderValue_c, folderDialog.SelectedPath);
                    }
                }
            }
        }

        private static string getStatemateFolder()
        {
            using (RegistryKey settingsKey = Registry.CurrentUser.OpenSubKey(SettingsKey_c, false))
            {
                return settingsKey == null ? null : settingsKey.GetValue(StatemateFolderValue_c) as string;
            }
        }
    }
}
