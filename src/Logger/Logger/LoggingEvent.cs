using System;
using System.Diagnostics;
using System.Linq;
using Log4NetLoggingEvent = log4net.Core.LoggingEvent;
using log4net.Util;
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

        public static string ServiceVersion
        {
            get
            {
                if (string.IsNullOrEmpty(_ServiceVersion))
                {
                    try
                    {
                        string serviceName = string.Empty;

                        serviceName = "TorritixClientManagementService";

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
            PropertiesDictionary propertiesDictionary;

            if (properties != null)
            {
                propertiesDictionary = new PropertiesDictionary();

                foreach (var keyValue in properties)
                {
                    propertiesDictionary[keyValue.Key] = keyValue.Value;
                }
            }
            else
            {
                propertiesDictionary = null;
            }

            _LoggingEvent = new Log4NetLoggingEvent(new log4net.Core.LoggingEventData
                                                    {
                                                        TimeStampUtc = DateTime.UtcNow,
                                                        Level = level.BaseLevel,
                                                        Message = message != null ? message.ToString() : null,
                                                        ExceptionString = exception != null ? exception.ToString() : null,
                                                        LoggerName = loggerName,
                                                        Properties = propertiesDictionary,
                                                    });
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
                return new DictionaryContainer(_LoggingEvent.Properties);
            }
        }
    }
}
