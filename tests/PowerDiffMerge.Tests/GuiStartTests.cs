/*
 * Checks parts the GUI relies on. The shared service registry keeps several registrations under
 * one type and hands out the first. The extension lookup reads the open command from
 * HKEY_CLASSES_ROOT. The GUI assembly's compiled resources hold the session initialisation window.
 * The service registry is a single instance for the whole process, so registrations made here stay
 * for the other tests that run in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Microsoft.Win32;
using PowerDiffMergeGUI.Util;
using ServiceRuntime;
using Xunit;

namespace PowerDiffMerge.Tests
{
    public class GuiStartTests
    {
        /// <summary>
        /// These are private to the test, so nothing else registers under them; INeverRegistered is
        /// never registered, which the KeyNotFoundException check relies on.
        /// </summary>
        private interface IRegisteredTwice
        {
        }

        private interface INeverRegistered
        {
        }

        private class Service : IRegisteredTwice
        {
        }

        [Fact]
        public void registryKeepsSeveralServicesUnderOneTypeWithTheirProperties()
        {
            IServiceRegistry registry = ServiceRegistry.getInstance();
            var first = new Service();
            // The key and value matter only as an object: the test checks that this same
            // dictionary comes back with the first reference.
            var properties = new Dictionary<string, object> { { "IFileMergeFactory.SupportedMergeTypes", "Aware" } };
            registry.registerService<IRegisteredTwice>(first, properties);
            // This second registration, with null properties, is appended behind the first in the
            // list kept for the type.
            registry.registerService<IRegisteredTwice>(new Service(), null);

            // getServiceReference returns element 0 of that list, which is the first service
            // registered.
            IServiceReference<IRegisteredTwice> reference = registry.getServiceReference<IRegisteredTwice>();

            Assert.Same(first, registry.getService(reference));
            // ServiceReference and its Properties are internal, so this cast compiles only while
            // the test assembly can see ServiceRuntime's internals.
            Assert.Same(properties, ((ServiceRegistry.ServiceReference<IRegisteredTwice>)reference).Properties);
            Assert.Throws<KeyNotFoundException>(() => registry.getServiceReference<INeverRegistered>());
        }

        [Fact]
        public void applicationSearcherFindsTheProgramRegisteredForAnExtension()
        {
            // Creating these keys needs write access to HKEY_CLASSES_ROOT; they are not removed
            // after the test.
            using (RegistryKey extension = Registry.ClassesRoot.CreateSubKey(".pdf"))
            using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(@"TestReader.Document\shell\open\command"))
            {
                extension.SetValue(string.Empty, "TestReader.Document");
                // For a quoted path, the searcher returns the text between the first pair of
                // quotes, so the "%1" argument is dropped.
                command.SetValue(string.Empty, "\"C:\\Program Files\\Reader\\reader.exe\" \"%1\"");
                Assert.Equal(@"C:\Program Files\Reader\reader.exe", ApplicationSearcher.getApplicationForExtension("pdf"));

                // For an unquoted command, the searcher cuts at the first space, so this case
                // passes only because the path holds no space.
                command.SetValue(string.Empty, @"C:\Reader\reader.exe %1");
                Assert.Equal(@"C:\Reader\reader.exe", ApplicationSearcher.getApplicationForExtension("pdf"));
            }
            // With no key for this extension, the searcher returns an empty string, not null.
            Assert.Equal(string.Empty, ApplicationSearcher.getApplicationForExtension("unregistered-extension"));
        }

        [Fact]
        public void guiAssemblyHoldsTheStartWindowThatAppXamlNames()
        {
            // WPF compiles each XAML file into a .baml entry of the assembly's g.resources stream,
            // keyed by its lowercase path; finding this key shows that the window's markup is
            // built into the assembly.
            using (var resources = new ResourceReader(typeof(PowerDiffMergeGUI.ApplicationInformation).Assembly.GetManifestResourceStream("PowerDiffMergeGUI.g.resources")))
            {
                Assert.Contains("dialogviews/sessioninitialisation/sessioninitialisation.baml",
                    resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
            }
        }
    }
}
