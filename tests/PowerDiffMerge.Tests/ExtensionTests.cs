/*
 * Checks that an extension assembly put in the Extensions folder is listed by rebuild, then
 * created and started with the shared service registry by init, and stopped by shutdown. It also
 * checks that the converter's setup counts as complete only when the stored folder exists. Both
 * tests change the machine: rebuild writes its file in the user's application data folder, and the
 * second test writes a value under the current user's registry key.
 */
using System;
using System.IO;
using ExtensionRegistry;
using Microsoft.Win32;
using ServiceRuntime;
using Xunit;

namespace PowerDiffMerge.Tests
{
    /// <summary>
    /// Extension that the rebuild finds in the test assembly copied into the Extensions folder.
    /// It reports through the application domain, since its copy may load apart from this one.
    /// </summary>
    public class TestExtension : IExtension
    {
        public void init(IServiceRegistry serviceRegistry)
        {
            // The registry object itself is stored, so the test can check with Assert.Same that
            // init received the shared instance.
            AppDomain.CurrentDomain.SetData("TestExtension.init", serviceRegistry);
        }

        public void shutdown()
        {
            AppDomain.CurrentDomain.SetData("TestExtension.shutdown", true);
        }
    }

    public class ExtensionTests
    {
        [Fact]
        public void rebuiltExtensionIsStartedAndShutDown()
        {
            string extensionFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions");
            Directory.CreateDirectory(extensionFolder);
            // The test assembly itself is the extension assembly, so rebuild finds TestExtension
            // in it; overwriting keeps a copy left by an earlier run from failing the copy.
            File.Copy(typeof(TestExtension).Assembly.Location, Path.Combine(extensionFolder, "TestExtension.dll"), true);
            try
            {
                ExtensionRegistryService.rebuild();
                var extensionRegistry = new ExtensionRegistryService(ServiceRegistry.getInstance());

                extensionRegistry.init();
                Assert.Same(ServiceRegistry.getInstance(), AppDomain.CurrentDomain.GetData("TestExtension.init"));
                // The shutdown key is still unset here, so GetData gives null; this shows that
                // init did not also stop the extension.
                Assert.Null(AppDomain.CurrentDomain.GetData("TestExtension.shutdown"));

                extensionRegistry.shutdown();
                Assert.Equal(true, AppDomain.CurrentDomain.GetData("TestExtension.shutdown"));
            }
            finally
            {
                // Removing the folder keeps later rebuilds from finding the copy; the registry
                // file in the application data folder stays.
                Directory.Delete(extensionFolder, true);
            }
        }

        [Fact]
        public void powerDiffConvertSetupIsCompleteOnlyWithAStoredFolderThatExists()
        {
            var powerDiffConvert = new PowerDiffConvert.PowerDiffConvert();
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(PowerDiffConvert.PowerDiffConvert.SettingsKey_c))
            {
                // With false, DeleteValue does not throw when the value is absent, so the first
                // case always runs with no stored folder.
                settings.DeleteValue(PowerDiffConvert.PowerDiffConvert.StatemateFolderValue_c, false);
                Assert.False(powerDiffConvert.SetupComplete);

                // A fresh Guid names a folder under the temp path that does not exist, so a folder
                // that is stored but missing still gives false.
                settings.SetValue(PowerDiffConvert.PowerDiffConvert.StatemateFolderValue_c, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
                Assert.False(powerDiffConvert.SetupComplete);

                // The temp folder exists, so only this case gives true; the value stays stored
                // after the test.
                settings.SetValue(PowerDiffConvert.PowerDiffConvert.StatemateFolderValue_c, Path.GetTempPath());
                Assert.True(powerDiffConvert.SetupComplete);
            }
        }
    }
}
