/*
 * Wraps log4net's level-match filter so callers can select one exact level without using log4net
 * types. The wrapped instance is what LogFilterList hands to an appender.
 */
using log4net.Filter;
using FilterSkeleton = log4net.Filter.FilterSkeleton;
using Level = log4net.Core.Level;

namespace Torritix.Asimov.Logger.Filter
{
    public sealed class LevelMatchFilter : LogFilter
    {
        private readonly log4net.Filter.LevelMatchFilter _Filter;

        internal override FilterSkeleton BaseFilter
        {
            get
            {
                return _Filter;
            }
        }

        /// <summary>
        /// Each read builds a fresh LogLevel around the stored level. Setting needs a non-null
        /// value, since its BaseLevel is read.
        /// </summary>
        public LogLevel LogLevelToMatch
        {
            get
            {
                return new LogLevel(_Filter.LevelToMatch);
            }
            set
            {
                _Filter.LevelToMatch = value.BaseLevel;
            }
        }

        public LevelMatchFilter()
            : this(new log4net.Filter.LevelMatchFilter())
        {
        }

        internal LevelMatchFilter(log4net.Filter.LevelMatchFilter filter)
        {
            _Filter = filter;
        }
    }
}
