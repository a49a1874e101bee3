/*
 * Runs the program's entry point with command-line switches, then checks its console output and
 * whether the extension registry file exists in the application folder.
 */
using System;
using System.IO;
using Utilities;
using Xunit;

// The tests share the registry, the application folder and the console of the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PowerDiffMerge.Tests
{
    public class MainEntryPointTests
    {
        /// <summary>
        /// This is the registry file that each test deletes first and then checks for.
        /// </summary>
        private static readonly string registryFile_a = Path.Combine(MergeUtilities.getApplicationFolder(), "ExtensionRegistry.txt");

        [Fact]
        public void helpPrintsVersionAndArgumentsAndRebuildsNothing()
        {
            // The file is deleted first, so its absence afterwards shows that --help built
            // nothing; File.Delete does not throw when the file is missing.
            File.Delete(registryFile_a);
            // The original writer is kept so the finally block can restore it even if Main throws;
            // otherwise later output would still go into the StringWriter.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                MainEntryPoint.Main(new[] { "--help" });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("PowerDiffMerge Version 1.0", output.ToString());
            Assert.Contains("--RebuildExtensionRegistry", output.ToString());
            Assert.Contains("--PowerDiffConvertSettings", output.ToString());
            Assert.False(File.Exists(registryFile_a));
        }

        [Fact]
        public void rebuildExtensionRegistryWritesTheRegistryFile()
        {
            // Starting without the file shows that the rebuild switch is what creates it.
            File.Delete(registryFile_a);

            MainEntryPoint.Main(new[] { "--RebuildExtensionRegistry" });

            Assert.True(File.Exists(registryFile_a));
        }
    }
}
