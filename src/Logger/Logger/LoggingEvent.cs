/*
 * Wraps a log4net event so layouts and callers can build and read events without log4net types.
 * The public constructor creates a new event for ILogCustom.Custom, while the internal one wraps
 * events that log4net hands to layouts. Getters read through to the wrapped event, and
 * ServiceVersion is a cached lookup of a Windows service executable's version.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Log4NetLoggingEvent = log4net.Core.LoggingEvent;
using Microsoft.Win32;

namespace Torritix.Asimov.Logger
{
    public sealed class LoggingEvent
    {
        private readonly Log4NetLoggingEvent _LoggingEvent;
        private const string REGISTRY_PATH_FOR_SERVICE_LIST = "SYSTEM\\CurrentControlSet\\Services";
        private const string IMAGE_PATH = "ImagePath";
        private static string _ServiceVersion;

        internal Log4NetLoggingEvent BaseLoggingEvent
        {
            get
            {
                return _LoggingEvent;
            }
        }

        /// <summary>
        /// The lookup reads the service's ImagePath under the services key, strips the quotes and
        /// caches the file's product version in a static field. Failures are reported through
        /// log4net's internal LogLog and null is returned. Because a null or empty cache triggers a
        /// new attempt, the lookup runs again on every read until it succeeds.
        /// </summary>
        public static string ServiceVersion
        {
            get
            {
                if (string.IsNullOrEmpty(_ServiceVersion))
                {
                    try
                    {
                        string serviceName = "TorritixClientManagementService";

                        RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH_FOR_SERVICE_LIST);
                        if (registryKey != null)
                        {
                            _ServiceVersion = FileVersionInfo.GetVersionInfo(registryKey.OpenSubKey(serviceName).GetValue(IMAGE_PATH).ToString().Trim('"')).ProductVersion;
                        }
                    }
                    catch (Exception ex)
                    {
                        log4net.Util.LogLog.Error(typeof(LoggingEvent), "Not able to get the bradbury service name from the registry", ex);
                    }
                }
                return _ServiceVersion;
            }
        }

        public LoggingEvent(LogLevel level, object message, Exception exception, string loggerName, ILogPropertyDictionary properties)
        {
            // typeof(LoggingEvent) is the stack boundary log4net uses for the caller's location,
            // and no repository is attached.
            _LoggingEvent = new Log4NetLoggingEvent(typeof(LoggingEvent), null, loggerName, level.BaseLevel, message, exception);

            if (properties != null)
            {
                foreach (var keyValue in properties)
                {
                    // The entries are copied at construction, so later changes to the source
                    // dictionary do not reach the event.
                    _LoggingEvent.Properties[keyValue.Key] = keyValue.Value;
                }
            }
        }

        internal LoggingEvent(Log4NetLoggingEvent loggingEvent)
        {
            _LoggingEvent = loggingEvent;
        }

        public LogLevel Level
        {
            get
            {
                return new LogLevel(_LoggingEvent.Level);
            }
        }

        public string Message
        {
            get
            {
                return _LoggingEvent.RenderedMessage;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _LoggingEvent.TimeStamp;
            }
        }

        public string LoggerName
        {
            get
            {
                return _LoggingEvent.LoggerName;
            }
        }

        public Exception ExceptionObject
        {
            get
            {
                return _LoggingEvent.ExceptionObject;
            }
        }

        public ILogPropertyDictionary Properties
        {
            get
            {
                // A new wrapper is created on each read, but it wraps the event's own property
                // dictionary, so writes through it change the event.
                return new DictionaryContainer(_LoggingEvent.Properties);
            }
        }
    }
}
