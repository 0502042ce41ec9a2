/*
 * Tests the logger by configuring appenders for this test assembly, logging through LOG and
 * checking what the appenders received. LogToMemory and LogToFile configure an appender, run the
 * given action and remove the appender in a finally block, so no appender outlives its test.
 * Describe turns events into strings such as "INFO message True" for compact comparison. Tests
 * that change shared state, such as the exception switch or the registry, restore it in finally as
 * well.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Torritix.Asimov.Logger.Appender;
using Torritix.Asimov.Logger.Filter;
using Torritix.Asimov.Logger.Layout;
using Microsoft.Win32;
using Xunit;
using Log4NetLoggingEvent = log4net.Core.LoggingEvent;

namespace Torritix.Asimov.Logger.Tests
{
    // log4net's repository is shared by the whole process: the tests of this one class run one at a time,
    // and each removes the appenders it configured.
    public sealed class LoggerTests
    {
        private static readonly Assembly ASSEMBLY = typeof(LoggerTests).Assembly;
        private static readonly ILog LOG = LogManager.GetLogger(typeof(LoggerTests));
        /// <summary>
        /// One exception instance, so Describe can tell by reference whether an event carries it.
        /// </summary>
        private static readonly Exception BOOM = new Exception("boom");

        private static Log4NetLoggingEvent[] LogToMemory(Action<ILog> log)
        {
            return LogToMemory(new MemoryAppender(), log);
        }

        /// <summary>
        /// The events are read before the finally removes the appender, because GetMemoryAppender
        /// throws once no memory appender is configured.
        /// </summary>
        private static Log4NetLoggingEvent[] LogToMemory(MemoryAppender appender, Action<ILog> log)
        {
            LogManager.Configure(ASSEMBLY, appender);
            try
            {
                log(LOG);
                return LogManager.GetMemoryAppender(ASSEMBLY).GetEvents();
            }
            finally
            {
                LogManager.RemoveAppender(ASSEMBLY, appender);
            }
        }

        private static string LogToFile(FileAppender appender, Action<ILog> log)
        {
            string path = appender.File;
            LogManager.Configure(ASSEMBLY, appender);
            try
            {
                log(LOG);
            }
            finally
            {
                LogManager.RemoveAppender(ASSEMBLY, appender);
            }
            // The file is read only after the appender is removed, and the XML test parses this
            // text as a complete document.
            return File.ReadAllText(path);
        }

        private static string LogToFile(LogLayout layout, Action<ILog> log)
        {
            // GetTempFileName creates an empty file and AppendToFile is false, so each call reads
            // only what its own action wrote.
            return LogToFile(new FileAppender { File = Path.GetTempFileName(), AppendToFile = false, Layout = layout }, log);
        }

        /// <summary>
        /// Ten calls, each level first without BOOM and then with it; the tests check event order
        /// and count against this sequence.
        /// </summary>
        private static void LogEveryLevel(ILog log)
        {
            log.Debug("message");
            log.Debug("message", BOOM);
            log.Info("message");
            log.Info("message", BOOM);
            log.Warn("message");
            log.Warn("message", BOOM);
            log.Error("message");
            log.Error("message", BOOM);
            log.Fatal("message");
            log.Fatal("message", BOOM);
        }

        private static string[] Describe(Log4NetLoggingEvent[] events)
        {
            // For example, Warn("message", BOOM) gives "WARN message True"; the check is by
            // reference, so any other exception shows False.
            return events.Select(e => e.Level.Name + " " + e.RenderedMessage + " " + (e.ExceptionObject == BOOM)).ToArray();
        }

        [Fact]
        public void LoggerLogsTheFiveLevelsWithAndWithoutException()
        {
            var events = LogToMemory(log =>
            {
                Assert.True(log.IsDebugEnabled && log.IsInfoEnabled && log.IsWarnEnabled && log.IsErrorEnabled && log.IsFatalEnabled);
                LogEveryLevel(log);
            });

            Assert.Equal(typeof(LoggerTests).FullName, LOG.Name);
            // The ten expected strings run DEBUG False, DEBUG True and so on up to FATAL True, in
            // the order LogEveryLevel logs them.
            Assert.Equal(new[] { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" }.SelectMany(level => new[] { level + " message False", level + " message True" }), Describe(events));
        }

        [Fact]
        public void ExceptionSwitchOffLogsTheMessageWithoutTheException()
        {
            // The switch is static and seen by every logger, so the finally sets it back for later
            // tests.
            LogManager.IsExceptionEnabled = false;
            try
            {
                var events = LogToMemory(LogEveryLevel);

                Assert.Equal(10, events.Length);
                Assert.All(events, e => Assert.Null(e.ExceptionObject));
            }
            finally
            {
                LogManager.IsExceptionEnabled = true;
            }
        }

        [Fact]
        public void CustomLevelLogsUnderItsName()
        {
            var notice = new LogLevel(35000, "NOTICE");
            var events = LogToMemory(log =>
            {
                // The logger handed out by LogManager must also implement ILogCustom, or this cast
                // throws.
                var custom = (ILogCustom)log;
                Assert.True(custom.IsCustomEnabled(notice));
                custom.Custom(notice, "message");
                custom.Custom(notice, "message", BOOM);
            });

            Assert.Equal(new[] { "NOTICE message False", "NOTICE message True" }, Describe(events));
            Assert.Equal(35000, events[0].Level.Value);
        }

        [Fact]
        public void HandMadeEventReadsBackInTheLayout()
        {
            LoggingEvent read = null;
            DateTime before = DateTime.Now;
            // The event is built before logging, so its timestamp must fall between before and the
            // assert; its logger name and properties differ from what LOG would set.
            var loggingEvent = new LoggingEvent(LogLevel.Warn, "hand made", BOOM, "Hand.Made", new LogPropertyDictionary { { "user", "alice" } });

            // The layout's delegate stores the event it is given, so the asserts see exactly what
            // a layout receives.
            LogToFile(new PatternLayout(e => { read = e; return e.Message; }), log => ((ILogCustom)log).Custom(loggingEvent));

            Assert.Equal("WARN", read.Level.Name);
            Assert.Equal("hand made", read.Message);
            Assert.InRange(read.Timestamp, before, DateTime.Now);
            Assert.Equal("Hand.Made", read.LoggerName);
            Assert.Same(BOOM, read.ExceptionObject);
            Assert.Equal("alice", read.Properties["user"]);
        }

        [Fact]
        public void RemovedAppendersGetNoLaterEventsAndKeepWhatTheyHave()
        {
            string path = Path.GetTempFileName();
            var memory = new MemoryAppender();
            var file = new FileAppender { File = path, AppendToFile = false, Layout = new SimpleLayout() };
            LogManager.Configure(ASSEMBLY, memory, file);
            try
            {
                // The returned appender keeps its events after removal, so reading them at the end
                // still shows "both" and "memory".
                var events = LogManager.GetMemoryAppender(ASSEMBLY);
                LOG.Info("both");
                LogManager.RemoveAppender(ASSEMBLY, file);
                LOG.Info("memory");
                LogManager.RemoveAppender(ASSEMBLY, memory);
                LOG.Info("none");

                Assert.Equal(new[] { "both", "memory" }, events.GetEvents().Select(e => e.RenderedMessage));
                // SimpleLayout writes "LEVEL - message" and a newline, and the file holds only the
                // first message.
                Assert.Equal("INFO - both" + Environment.NewLine, File.ReadAllText(path));
            }
            finally
            {
                // On the normal path both appenders are already removed, so this call has to
                // accept appenders that are no longer configured.
                LogManager.RemoveAppender(ASSEMBLY, memory, file);
            }
        }

        [Fact]
        public void GetMemoryAppenderHoldsTheEventsAndThrowsWithoutOne()
        {
            // This passes only while no memory appender is configured for this assembly.
            Assert.Throws<InvalidOperationException>(() => LogManager.GetMemoryAppender(ASSEMBLY));
            Assert.Equal("held", LogToMemory(log => log.Info("held")).Single().RenderedMessage);
        }

        [Fact]
        public void TextLayoutsWriteTheLineAndTheExceptionAsAsked()
        {
            Assert.Equal("INFO - simple" + Environment.NewLine, LogToFile(new SimpleLayout(), log => log.Info("simple")));

            string regular = LogToFile(new PatternLayout(PatternLayout.REGULAR_PATTERN), log => log.Error("regular", BOOM));
            // The regular pattern writes "[date time] {logger->LEVEL} message", then the exception
            // text on the next line, starting with its type and message.
            Assert.Matches(@"^\[\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\] \{" + typeof(LoggerTests).FullName + @"->ERROR\} regular\r?\nSystem.Exception: boom", regular);

            // With IgnoresException false, the layout's own text counts as including the
            // exception, so nothing is added after it and the output is one line.
            var own = new PatternLayout(e => e.Message + " / " + e.ExceptionObject.Message) { IgnoresException = false };
            Assert.Equal("own / boom" + Environment.NewLine, LogToFile(own, log => log.Error("own", BOOM)));
        }

        [Fact]
        public void AppenderLayoutReadsBackAsItsWrapper()
        {
            Assert.IsType<SimpleLayout>(new FileAppender { Layout = new SimpleLayout() }.Layout);
            Assert.IsType<PatternLayout>(new MemoryAppender { Layout = new PatternLayout(PatternLayout.REGULAR_PATTERN) }.Layout);
            Assert.IsType<XmlLayout>(new FileAppender { Layout = new XmlLayout(e => new XElement("event")) }.Layout);
            // A log4net layout created directly, rather than through a wrapper, is rejected with
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => LogLayout.Create(new log4net.Layout.PatternLayout()));
        }

        [Fact]
        public void LevelFiltersLetThroughWhatLog4NetRulesAllow()
        {
            var appender = new MemoryAppender();
            // log4net asks the filters in order, and the first one to accept or deny decides.
            // ERROR is accepted here; other levels go on to the range filter, which denies WARN
            // and FATAL as outside DEBUG to INFO.
            appender.Filters.Add(new LevelMatchFilter { LogLevelToMatch = LogLevel.Error });
            appender.Filters.Add(new LevelRangeFilter { LogLevelMin = LogLevel.Debug, LogLevelMax = LogLevel.Info });

            var events = LogToMemory(appender, LogEveryLevel);

            Assert.Equal(new[] { "DEBUG", "DEBUG", "INFO", "INFO", "ERROR", "ERROR" }, events.Select(e => e.Level.Name));
        }

        [Fact]
        public void XmlFileStaysOneDocumentAcrossExceptionsAndRuns()
        {
            string path = Path.GetTempFileName();
            // Each run gets a fresh appender on the same path. AppendToFile keeps its default, so
            // the second run writes into the first run's file.
            Func<FileAppender> xmlAppender = () => new FileAppender
            {
                File = path,
                Layout = new XmlLayout(e => new XElement("event", e.Level + " " + e.Message + " " + (e.ExceptionObject == BOOM))) { Root = new XElement("log") },
            };

            var firstRun = XDocument.Parse(LogToFile(xmlAppender(), log =>
            {
                log.Info("one");
                log.Error("two", BOOM);
            }));
            var secondRun = XDocument.Parse(LogToFile(xmlAppender(), log => log.Warn("three")));

            Assert.Equal(new[] { "INFO one False", "ERROR two True" }, firstRun.Root.Elements("event").Select(e => e.Value));
            // The third event lands inside the same root after the first two, not after the root's
            // end tag.
            Assert.Equal(new[] { "INFO one False", "ERROR two True", "WARN three False" }, secondRun.Root.Elements("event").Select(e => e.Value));
        }

        [Fact]
        public void LogLevelsEqualAndRankByValue()
        {
            var levels = new[] { LogLevel.Warn, LogLevel.Off, LogLevel.Debug, LogLevel.Fatal, LogLevel.All, LogLevel.Error, LogLevel.Info };
            // Array.Sort uses LogLevel's comparison, which orders by value from ALL up to OFF.
            Array.Sort(levels);
            // A level read back from an event must still equal LogLevel.Error in both directions
            // and rank above Warn.
            var read = new LoggingEvent(LogLevel.Error, "message", null, "Levels", null).Level;

            Assert.Equal("ALL DEBUG INFO WARN ERROR FATAL OFF", string.Join(" ", levels.Select(level => level.ToString())));
            Assert.True(LogLevel.Error.Equals(read) && read.Equals(LogLevel.Error));
            Assert.False(LogLevel.Error.Equals(LogLevel.Warn));
            Assert.True(read.CompareTo(LogLevel.Warn) > 0);
        }

        [Fact]
        public void ServiceVersionIsTheProductVersionOfTheServiceImage()
        {
            // Creating this key under HKEY_LOCAL_MACHINE needs write rights there; the finally
            // deletes the whole subtree again.
            const string SERVICE_KEY = "SYSTEM\\CurrentControlSet\\Services\\TorritixClientManagementService";
            string image = typeof(LoggerTests).Assembly.Location;
            string productVersion = FileVersionInfo.GetVersionInfo(image).ProductVersion;

            // The value is null while the key is absent, and the later assert shows a null result
            // is not kept once the key exists.
            Assert.Null(LoggingEvent.ServiceVersion);
            using (RegistryKey serviceKey = Registry.LocalMachine.CreateSubKey(SERVICE_KEY))
            {
                // The image path is stored in quotes, so ServiceVersion has to read the file path
                // out of them.
                serviceKey.SetValue("ImagePath", "\"" + image + "\"");
            }
            try
            {
                Assert.NotEmpty(productVersion);
                Assert.Equal(productVersion, LoggingEvent.ServiceVersion);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(SERVICE_KEY);
            }
        }
    }
}
