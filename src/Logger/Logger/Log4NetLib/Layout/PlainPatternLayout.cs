/*
 * Implements a log4net layout by calling the supplied function for each event and writing its
 * result as one line. ActivateOptions is empty because there is nothing to configure, and
 * IgnoresException keeps its default, so appenders add exception text after the line.
 */
using System;
using System.IO;
using log4net.Core;
using log4net.Layout;

namespace Torritix.Asimov.Logger.Log4NetLib.Layout
{
    internal sealed class PlainPatternLayout : LayoutSkeleton
    {
        private readonly Func<log4net.Core.LoggingEvent, string> _Format;

        public PlainPatternLayout(Func<log4net.Core.LoggingEvent, string> format)
        {
            _Format = format;
        }

        public override void ActivateOptions()
        {
            
        }

        public override void Format(TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            writer.WriteLine(_Format(loggingEvent));
        }
    }
}
