using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using ExtensionRegistry;
using PowerDiffConvert;
using PowerDiffMergeGUI.Util;
using Utilities.Properties;

namespace PowerDiffMerge
{
    /// =================================================================================
    /// Entry point of PowerDiffMerge.
    /// It analyzes the command line: it prints the help, opens the PowerDiffConvert settings
    /// or starts the GUI application, allowing only one running instance.
    /// =================================================================================

    /// <summary>
    /// Main entry point class
    /// </summary>
    public static class MainEntryPoint
    {
        /// <summary>
        /// The mutex name is this GUID under Global\, so the single-instance check spans all
        /// sessions on the machine, not just the current logon.
        /// </summary>
        private const string AppGuid_c = "f76d3e24-468e-42d6-ad3f-85d74f9113f9";

        private const string RebuildArgumentString_c = "--RebuildExtensionRegistry";
        private const string OpenPowerDiffConvertSettings_c = "--PowerDiffConvertSettings";
        private const int SwRestore_c = 9;
        private const int AttachParentProcess_c = -1;

        private static IDialogService dialogService_a;
   
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool AttachConsole(int dwProcessId);

        [STAThread]
        [LoaderOptimization(LoaderOptimization.MultiDomainHost)]
        public static void Main(string[] args)
        {
            // --help is handled before the extension registry rebuild, so printing help changes
            // nothing.
            if (args != null && args.Contains(@"--help"))
            {
                // -1 attaches to the parent process's console, so the help text reaches the
                // terminal this GUI executable was started from.
                AttachConsole(AttachParentProcess_c);

                Console.WriteLine();
                Console.WriteLine(Resources.CL_PowerDiffMerge_VersionInfo,
                                    Properties.AssemblyInfoProperties.AssemblyVersion);
                Console.WriteLine(Resources.CL_PowerDiffMerge_Arguments, RebuildArgumentString_c, OpenPowerDiffConvertSettings_c);
                Console.WriteLine();
                return;
            }

            // Rebuild the extension registry in any case
            ExtensionRegistryService.rebuild();

            // Any arguments other than --help end the process after the rebuild. Only
            // --PowerDiffConvertSettings does extra work, and unknown arguments are ignored
            // without starting the GUI.
            if (args != null && args.Length > 0)
            {
                // Handle command line arguments
                if (args.Contains(OpenPowerDiffConvertSettings_c))
                {
                    // Open PowerDiffConvert settings
                    new PowerDiffConvert.PowerDiffConvert().setupPowerDiffConvert();
                }
                return ;
            }

            // Start PowerDiffMerge with GUI
            startPowerDiffMerge();
        }

        /// <summary>
        /// Start the GUI application if no other instance is running. Otherwise the other instance is brought to the foreground,
        /// or the user is told that PowerDiffMerge is already running.
        /// </summary>
        private static void startPowerDiffMerge()
        {
            // WaitOne(0) tests the lock without waiting. The winning instance holds the mutex for
            // as long as App.Main runs, because the using block ends only after App.Main returns.
            using (var mutex = new Mutex(false, @"Global\" + AppGuid_c))
            {


                // Try to lock the Mutex, to validate there is no other instance of powerdiff already running
                if (!mutex.WaitOne(0, false))
                {
                    // A PowerDiffMerge instance is already running.

                    // Get current process
                    var thisProcess = Process.GetCurrentProcess();

                    // Get name of current process
                    // Debug processes are named xxxxx.vshost.exe   where xxxxx.exe is the official product name
                    var processName = thisProcess.ProcessName.Replace(@".vshost", string.Empty);

                    // Get currently running instances of PowerDiffMerge. Other instances may be
                    // starting at the same time, so the first one found is taken.
                    var otherProcess = Process.GetProcessesByName(processName).
                        FirstOrDefault(p => p.Id != thisProcess.Id);

                    // Check result and bring the main window of the other PowerDiffMerge instance to foreground
                    if (otherProcess != null)
                    {
                        // Restore the window if it is minimized and activate the other PowerDiffMerge instance
                        var existingProcessHandle = otherProcess.MainWindowHandle;

                        // A minimised window is restored first, because SetForegroundWindow alone
                        // does not show it.
                        if (IsIconic(existingProcessHandle))
                        {
                            ShowWindowAsync(existingProcessHandle, SwRestore_c);
                        }

                        SetForegroundWindow(existingProcessHandle);
                    }
                    else
                    {
                        // The other PowerDiffMerge instance could not be found. Alert user.

                        // Ensure dialog service is initialized
                        if (dialogService_a == null)
                        {
                            dialogService_a = new DialogService();
                        }

                        dialogService_a.showDialog(null,
                             @"PowerDiffMerge is already running",
                             @"Use the other instance or close it before starting PowerDiffMerge again",
                             @"Error starting PowerDiffMerge",
                             MessageBoxButton.OK,
                             MessageBoxImage.Exclamation);
                    }

                    // A second instance always exits here without initialising the application.
                    return;
                }

                // Start PowerDiff GUI application main activity
                App.initApp();
                App.Main();
            }
        }
    }
}
