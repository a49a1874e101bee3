/*
 * Checks that logging set up from the program's configuration file sends Common.Logging messages
 * into the log4net file appender's log file. It also checks that a log4net.config already in the
 * target folder survives a second setup unchanged.
 */
using System;
using System.IO;
using System.Linq;
using log4net.Appender;
using PowerDiffMerge.Logging;
using Xunit;

namespace PowerDiffMerge.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void logConfigIsMadeFromTheProgramsConfigurationAndKeptAfterwards()
        {
            // The program's configuration file is expected beside its assembly, at the assembly
            // path plus ".config".
            string configurationFile = typeof(MainEntryPoint).Assembly.Location + ".config";
            // A fresh temporary folder per run keeps runs apart; the finally block removes it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string log4NetConfig = Path.Combine(folder, "log4net.config");
            try
            {
                LoggingAdapter.initializeLogging(configurationFile, folder);
                string message = "Logged through Common.Logging " + Guid.NewGuid();
                Common.Logging.LogManager.GetLogger<LoggingTests>().Info(message);

                // Single() fails the test if the configuration produces no file appender or more
                // than one.
                var logFile = log4net.LogManager.GetRepository().GetAppenders().OfType<FileAppender>().Single().File;
                // FileShare.ReadWrite is needed because the appender still holds the log file open
                // for writing.
                using (var reader = new StreamReader(new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    Assert.Contains(message, reader.ReadToEnd());
                }

                File.WriteAllText(log4NetConfig, "<log4net><root><level value=\"OFF\" /></root></log4net>");
                LoggingAdapter.initializeLogging(configurationFile, folder);
                Assert.Equal("<log4net><root><level value=\"OFF\" /></root></log4net>", File.ReadAllText(log4NetConfig));
            }
            finally
            {
                // Resetting first closes the appenders and releases the log file, so the folder
                // can then be deleted.
                log4net.LogManager.ResetConfiguration();
                Directory.Delete(folder, true);
            }
        }
    }
}
