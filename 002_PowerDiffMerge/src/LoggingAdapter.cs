using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using log4net.Config;

namespace PowerDiffMerge {
  namespace Logging {
    /// <summary>
    /// Adapter class to allow easy integration of logging system for user messages and error logging.
    /// </summary>
    public static class LoggingAdapter
    {
        /// <summary>
        /// Initialize the logging system, creating the logging configuration file from the application configuration if it does not exist
        /// </summary>
        /// <param name="applicationConfigFileName">application configuration file name</param>
        /// <param name="applicationDataFolder">application data folder</param>
        public static void initializeLogging(string applicationConfigFileName, string applicationDataFolder)
      {
         // An existing log4net.config is never regenerated, so edits to it survive, and changes to
         // the application configuration apply only after it is deleted. ConfigureAndWatch then
         // reloads the file whenever it changes.
         string log4NetConfigFileName = Path.Combine(applicationDataFolder, "log4net.config");

         // Create it if not exists
         if(File.Exists(log4NetConfigFileName) == false)
         {
            // The stylesheet is an embedded resource named after this class's namespace, i.e.
            // PowerDiffMerge.Logging.log4net.xslt.
            string log4NetConfigXslTransformResource = typeof(LoggingAdapter).Namespace + @".log4net.xslt";

            var xslTransform = new XslCompiledTransform();
            System.Reflection.Assembly thisExe = System.Reflection.Assembly.GetAssembly(typeof(LoggingAdapter));

            using (var stream = thisExe.GetManifestResourceStream(log4NetConfigXslTransformResource))
            {
               if (stream != null)
               {
                  using (XmlReader xslReader = XmlReader.Create(stream))
                  {
                     xslTransform.Load(xslReader);
                  }
               }
            }

            // Transform logging configuration from application configuration
            using (var log4NetStream = new MemoryStream())
            {
               xslTransform.Transform(applicationConfigFileName, null, log4NetStream);

               // Rewinds so that the document loads from the start of what the transform wrote.
               log4NetStream.Position = 0;

               // Load transformation result into a document
               var log4NetDoc = new XmlDocument();
               log4NetDoc.Load(log4NetStream);

               // Write transformation result into new log4net configuration file
               if (Directory.Exists(applicationDataFolder) == false)
                  Directory.CreateDirectory(applicationDataFolder);

               // The folder is created first, because the writer cannot create a file in a missing
               // directory.
               using (var writer = new XmlTextWriter(log4NetConfigFileName, Encoding.UTF8))
               {
                  writer.Formatting = Formatting.Indented;
                  log4NetDoc.WriteTo(writer);
               }

               if (File.Exists(log4NetConfigFileName) == false)
               {
                  Console.Out.WriteLine(@"Copy of logging configuration failed");
               }
            }
         }

         // Start configure and watch
         XmlConfigurator.ConfigureAndWatch(new FileInfo(log4NetConfigFileName));
      }
    }
  }
}
