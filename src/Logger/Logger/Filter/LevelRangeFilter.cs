/*
 * Wraps log4net's level-range filter: an appender drops events whose level lies outside
 * LogLevelMin to LogLevelMax, and both bounds are read from and written to the wrapped filter.
 */
using log4net.Filter;
using FilterSkeleton = log4net.Filter.FilterSkeleton;
using Level = log4net.Core.Level;

namespace Torritix.Asimov.Logger.Filter
{
    public sealed class LevelRangeFilter : LogFilter
    {
        private readonly log4net.Filter.LevelRangeFilter _Filter;

        internal override FilterSkeleton BaseFilter
        {
            get
            {
                return _Filter;
            }
        }

        /// <summary>
        /// Bounds are inclusive and compared by numeric Value. For example, Min Info (40000) and
        /// Max Error (70000) let Warn (60000) through but drop Debug (30000) and Fatal (110000).
        /// </summary>
        public LogLevel LogLevelMax
        {
            get
            {
                return new LogLevel(_Filter.LevelMax);
            }
            set
            {
                _Filter.LevelMax = value.BaseLevel;
            }
        }

        public LogLevel LogLevelMin
        {
            get
            {
                return new LogLevel(_Filter.LevelMin);
            }
            set
            {
                _Filter.LevelMin = value.BaseLevel;
            }
        }

        public LevelRangeFilter()
            : this(new log4net.Filter.LevelRangeFilter())
        {
        }

        internal LevelRangeFilter(log4net.Filter.LevelRangeFilter filter)
        {
            _Filter = filter;
        }
    }
}
