/*
 * Wraps a log4net MemoryAppender, which keeps logged events in memory. The public constructor
 * creates a new one; the internal one wraps a given instance. Either way, LogAppender reaches it
 * through BaseAppender.
 */
using AppenderSkeleton = log4net.Appender.AppenderSkeleton;

namespace Torritix.Asimov.Logger.Appender
{
    public sealed class MemoryAppender : LogAppender
    {
        private readonly log4net.Appender.MemoryAppender _Appender;

        internal override AppenderSkeleton BaseAppender
        {
            get
            {
                return _Appender;
            }
        }

        public MemoryAppender()
            : this(new log4net.Appender.MemoryAppender())
        {
        }

        internal MemoryAppender(log4net.Appender.MemoryAppender appender)
        {
            _Appender = appender;
        }
    }
}
