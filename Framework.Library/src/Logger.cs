/*
 * Wraps a log4net logger behind a registry switch. When ETFRegistryConfig.HKLM.EnableLog is true
 * at construction, the constructor loads log4net's XML configuration, gets the named logger and
 * copies its per-level enabled flags. DoLogging checks the switch again on each call and writes
 * the message only when the flag for its level is set. The flags are copied once, so later log4net
 * level changes do not reach an existing Logger.
 */
using log4net;

namespace Framework.Library
{
    /// <summary>
    /// Logger class
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Logger class constructor, get logger use logger name given
        /// </summary>
        /// <param name="loggerName">Logger name</param>
        public Logger(string loggerName)
        {
            // When logging is off here, logger stays null and the fields keep their defaults.
            if (ETFRegistryConfig.HKLM.EnableLog)
            {
                // XmlConfigurator.Configure() with no arguments reads the application's
                // configuration file and runs again for every Logger constructed.
                log4net.Config.XmlConfigurator.Configure();
                logger = LogManager.GetLogger(loggerName);
                isDebugEnabled = logger.IsDebugEnabled;
                isInfoEnabled = logger.IsInfoEnabled;
                isWarningEnabled = logger.IsWarnEnabled;
                isErrorEnabled = logger.IsErrorEnabled;
                isFatalEnabled = logger.IsFatalEnabled;
            }
        }

        /// <summary>
        /// Logger
        /// </summary>
        private ILog logger = null;
        /// <summary>
        /// These defaults matter only when logging was off at construction, since the enabled
        /// branch overwrites all five.
        /// </summary>
        private bool isDebugEnabled = true;
        private bool isInfoEnabled = true;
        private bool isWarningEnabled = false;
        private bool isErrorEnabled = false;
        private bool isFatalEnabled = false;


        /// <summary>
        /// Debug level
        /// </summary>
        public enum DebugLevel
        {
            /// <summary>
            /// Debug info
            /// </summary>
            LOGDEBUG = 0,

            /// <summary>
            /// Information Info
            /// </summary>
            LOGINFORMATION = 1,

            /// <summary>
            /// Warning message
            /// </summary>
            LOGWARNING = 2,

            /// <summary>
            /// Error Message
            /// </summary>
            LOGERROR = 3,

            /// <summary>
            /// Fatal error
            /// </summary>
            LOGFATAL = 4
        }

        /// <summary>
        /// add log to file
        /// </summary>
        /// <param name="dbgLevel">debug level</param>
        /// <param name="dbgMsg">debug message</param>
        public void DoLogging(DebugLevel dbgLevel, string dbgMsg)
        {
            // The registry switch is read on every call, not cached.
            if (ETFRegistryConfig.HKLM.EnableLog)
            {
                switch (dbgLevel)
                {
                    case DebugLevel.LOGDEBUG:
                        if (isDebugEnabled)
                        {
                            logger.Debug(dbgMsg);
                        }
                        break;
                    case DebugLevel.LOGINFORMATION:
                        if (isInfoEnabled)
                        {
                            logger.Info(dbgMsg);
                        }
                        break;
                    case DebugLevel.LOGWARNING:
                        if (isWarningEnabled)
                        {
                            logger.Warn(dbgMsg);
                        }
                        break;
                    case DebugLevel.LOGERROR:
                        if (isErrorEnabled)
                        {
                            logger.Error(dbgMsg);
                        }
                        break;
                    case DebugLevel.LOGFATAL:
                        if (isFatalEnabled)
                        {
                            logger.Fatal(dbgMsg);
                        }
                        break;
                    // A value outside the enum, such as (DebugLevel)7, is logged at debug level.
                    default:
                        if (isDebugEnabled)
                        {
                            logger.Debug(dbgMsg);
                        }
                        break;
                }
            }
        }
    }

}
