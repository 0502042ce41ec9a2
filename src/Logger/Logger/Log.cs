/*
 * Adapts a log4net logger to this library's logging interfaces, forwarding each level check and
 * write to the wrapped logger. The fixed-level methods that take an exception drop it whenever the
 * global LogManager.IsExceptionEnabled switch is off. The ILogCustom methods pass exceptions
 * through unchanged and accept arbitrary LogLevel values or prebuilt events.
 */
using System;
using log4net;
using ILog = Torritix.Asimov.Logger.ILog;

namespace Torritix.Asimov.Logger
{
    internal sealed class Log : ILog, ILogCustom
    {
        private readonly log4net.ILog _Log;

        public string Name
        {
            get
            {
                return _Log.Logger.Name;
            }
        }

        public bool IsDebugEnabled
        {
            get
            {
                return _Log.IsDebugEnabled;
            }
        }

        public bool IsInfoEnabled
        {
            get
            {
                return _Log.IsInfoEnabled;
            }
        }

        public bool IsWarnEnabled
        {
            get
            {
                return _Log.IsWarnEnabled;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                return _Log.IsErrorEnabled;
            }
        }

        public bool IsFatalEnabled
        {
            get
            {
                return _Log.IsFatalEnabled;
            }
        }

        /// <summary>
        /// Read on every call, so toggling LogManager.IsExceptionEnabled also affects loggers
        /// already created.
        /// </summary>
        private static bool IsExceptionEnabled
        {
            get
            {
                return LogManager.IsExceptionEnabled;
            }
        }

        public Log(log4net.ILog log)
        {
            _Log = log;
        }

        /// <summary>
        /// Asks the underlying logger about the wrapped log4net level, so custom levels made with
        /// the public LogLevel constructor work here too.
        /// </summary>
        bool ILogCustom.IsCustomEnabled(LogLevel level)
        {
            return _Log.Logger.IsEnabledFor(level.BaseLevel);
        }

        /// <summary>
        /// typeof(Log) is the stack boundary log4net uses to find the caller's location: frames of
        /// this class are skipped, so the reported location is the code that called Custom.
        /// </summary>
        void ILogCustom.Custom(LogLevel level, object message)
        {
            _Log.Logger.Log(typeof(Log), level.BaseLevel, message, null);
        }

        void ILogCustom.Custom(LogLevel level, object message, Exception exception)
        {
            _Log.Logger.Log(typeof(Log), level.BaseLevel, message, exception);
        }

        /// <summary>
        /// The event already carries its own boundary type and logger name from its constructor, so
        /// it is passed on as is.
        /// </summary>
        void ILogCustom.Custom(LoggingEvent loggingEvent)
        {
            _Log.Logger.Log(loggingEvent.BaseLoggingEvent);
        }

        public void Debug(object message)
        {
            _Log.Debug(message);
        }

        public void Debug(object message, Exception exception)
        {
            // With the switch off, the message is still logged, only without the exception.
            _Log.Debug(message, IsExceptionEnabled ? exception : null);
        }

        public void Info(object message)
        {
            _Log.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            _Log.Info(message, IsExceptionEnabled ? exception : null);
        }

        public void Warn(object message)
        {
            _Log.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            _Log.Warn(message, IsExceptionEnabled ? exception : null);
        }

        public void Error(object message)
        {
            _Log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            _Log.Error(message, IsExceptionEnabled ? exception : null);
        }

        public void Fatal(object message)
        {
            _Log.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            _Log.Fatal(message, IsExceptionEnabled ? exception : null);
        }
    }
}
