// Stand-in for the Common.Logging to log4net adapter, which the package registry does not serve:
// named in the program's configuration (common/logging), it hands every Common.Logging call to
// log4net, which the program configures itself.
using System;
using Common.Logging;
using Common.Logging.Factory;

namespace Common.Logging.Log4Net
{
    /// <summary>
    /// Creates a logger for each name, backed by the log4net logger of that name.
    /// </summary>
    public class Log4NetLoggerFactoryAdapter : AbstractCachingLoggerFactoryAdapter
    {
        protected override ILog CreateLogger(string name)
        {
            return new Log4NetLogger(log4net.LogManager.GetLogger(name).Logger);
        }
    }

    /// <summary>
    /// Writes each Common.Logging event to a log4net logger at the matching level.
    /// </summary>
    public class Log4NetLogger : AbstractLogger
    {
        private static readonly Type declaringType_a = typeof(Log4NetLogger);
        private readonly log4net.Core.ILogger logger_a;

        public Log4NetLogger(log4net.Core.ILogger logger)
        {
            logger_a = logger;
        }

        public override bool IsTraceEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Trace); } }
        public override bool IsDebugEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Debug); } }
        public override bool IsInfoEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Info); } }
        public override bool IsWarnEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Warn); } }
        public override bool IsErrorEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Error); } }
        public override bool IsFatalEnabled { get { return logger_a.IsEnabledFor(log4net.Core.Level.Fatal); } }

        protected override void WriteInternal(LogLevel level, object message, Exception exception)
        {
            logger_a.Log(declaringType_a, toLog4NetLevel(level), message, exception);
        }

        private static log4net.Core.Level toLog4NetLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace:
                    return log4net.Core.Level.Trace;
                case LogLevel.Debug:
                    return log4net.Core.Level.Debug;
                case LogLevel.Info:
                    return log4net.Core.Level.Info;
                case LogLevel.Warn:
                    return log4net.Core.Level.Warn;
                case LogLevel.Error:
                    return log4net.Core.Level.Error;
                default:
                    return log4net.Core.Level.Fatal;
            }
        }
    }
}
