using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ServiceRuntime;
using Utilities;

namespace ExtensionRegistry
{
    /// <summary>
    /// Keeps the registry of the extensions found beside the program, and starts and stops them.
    /// </summary>
    public class ExtensionRegistryService
    {
        private const string ExtensionFolder_c = "Extensions";
        private const string RegistryFileName_c = "ExtensionRegistry.txt";
        /// <summary>
        /// Parts of a registry line: the assembly path, then the full name of the class.
        /// </summary>
        private const char LineSeparator_c = '|';

        private readonly IServiceRegistry serviceRegistry_a;
        private readonly List<IExtension> startedExtensions_a = new List<IExtension>();

        public ExtensionRegistryService(IServiceRegistry serviceRegistry)
        {
            serviceRegistry_a = serviceRegistry;
        }

        /// <summary>
        /// Write the classes implementing IExtension in the assemblies of the Extensions folder
        /// beside the program to the registry file, one a line. Without that folder the registry
        /// is empty.
        /// </summary>
        public static void rebuild()
        {
            string extensionFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ExtensionFolder_c);
            var lines = new List<string>();
            if (Directory.Exists(extensionFolder))
            {
                foreach (string assemblyFile in Directory.GetFiles(extensionFolder, "*.dll"))
                {
                    Assembly assembly = Assembly.LoadFrom(assemblyFile);
                    lines.AddRange(assembly.GetTypes()
                        .Where(type => type.IsClass && !type.IsAbstract && typeof(IExtension).IsAssignableFrom(type))
                        .Select(type => assemblyFile + LineSeparator_c + type.FullName));
                }
            }
            Directory.CreateDirectory(MergeUtilities.getApplicationFolder());
            File.WriteAllLines(getRegistryFile(), lines);
        }

        /// <summary>
        /// Create each extension the registry file lists and start it with the service registry.
        /// </summary>
        public void init()
        {
            string registryFile = getRegistryFile();
            if (!File.Exists(registryFile))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(registryFile).Where(line => line.Length > 0))
            {
                string[] parts = line.Split(LineSeparator_c);
                var extension = (IExtension)Assembly.LoadFrom(parts[0]).CreateInstance(parts[1]);
                extension.init(serviceRegistry_a);
                startedExtensions_a.Add(extension);
            }
        }

        /// <summary>
        /// Stop the extensions init started, the last started first.
        /// </summary>
        public void shutdown()
        {
            for (int index = startedExtensions_a.Count - 1; index >= 0; index--)
            {
                startedExtensions_a[index].shutdown();
            }
            startedExtensions_a.Clear();
        }

        private static string getRegistryFile()
        {
            return Path.Combine(MergeUtilities.getApplicationFolder(), RegistryFileName_c);
        }
    }
}
