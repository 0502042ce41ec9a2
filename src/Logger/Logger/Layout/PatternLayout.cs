/*
 * Wraps a delegate-driven text layout: the caller's function receives each event as this library's
 * LoggingEvent and returns the line to write.
 */
using System;
using Torritix.Asimov.Logger.Log4NetLib.Layout;
using Log4NetLayoutSkeleton = log4net.Layout.LayoutSkeleton;

namespace Torritix.Asimov.Logger.Layout
{
    public sealed class PatternLayout : LogLayout
    {
        /// <summary>
        /// Doubled braces are literal, so logger "App.Main" at Info with message "Started" renders
        /// as "[&lt;timestamp&gt;] {App.Main-&gt;INFO} Started".
        /// </summary>
        public static readonly Func<LoggingEvent, string> REGULAR_PATTERN = loggingEvent => String.Format("[{0:yyyy-MM-dd HH:mm:ss}] {{{1}->{2}}} {3}", loggingEvent.Timestamp, loggingEvent.LoggerName, loggingEvent.Level, loggingEvent.Message);

        private readonly PlainPatternLayout _Layout;

        internal override Log4NetLayoutSkeleton BaseLayout
        {
            get
            {
                return _Layout;
            }
        }

        public PatternLayout(Func<LoggingEvent, string> format)
        {
            _Layout = new PlainPatternLayout(loggingEvent => format(new LoggingEvent(loggingEvent)));
        }

        internal PatternLayout(PlainPatternLayout layout)
        {
            _Layout = layout;
        }

        /// <summary>
        /// Forwards log4net's flag; when true, the appender writes the exception text after the
        /// line itself.
        /// </summary>
        public bool IgnoresException
        {
            get
            {
                return _Layout.IgnoresException;
            }
            set
            {
                _Layout.IgnoresException = value;
            }
        }
    }
}
