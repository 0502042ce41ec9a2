/*
 * Base for the filter wrappers: each subclass exposes its log4net filter through BaseFilter, and
 * Create maps an existing log4net filter back to its wrapper. OnLoad activates the wrapped
 * filter's options, so it must run after the filter's settings are made.
 */
using System;
using log4net.Filter;
using FilterSkeleton = log4net.Filter.FilterSkeleton;
using LevelMatchFilter = Torritix.Asimov.Logger.Filter.LevelMatchFilter;
using LevelRangeFilter = Torritix.Asimov.Logger.Filter.LevelRangeFilter;

namespace Torritix.Asimov.Logger.Filter
{
    public abstract class LogFilter
    {
        internal abstract FilterSkeleton BaseFilter { get; }

        internal LogFilter()
        {

        }

        internal virtual void OnLoad()
        {
            BaseFilter.ActivateOptions();
        }

        /// <summary>
        /// Only the two level filters are recognised; any other type, and null, falls through to
        /// the exception.
        /// </summary>
        internal static LogFilter Create(FilterSkeleton filterSkeleton)
        {
            log4net.Filter.LevelMatchFilter levelMatchFilter;
            log4net.Filter.LevelRangeFilter levelRangeFilter;

            if ((levelMatchFilter = filterSkeleton as log4net.Filter.LevelMatchFilter) != null)
            {
                return new LevelMatchFilter(levelMatchFilter);
            }

            if ((levelRangeFilter = filterSkeleton as log4net.Filter.LevelRangeFilter) != null)
            {
                return new LevelRangeFilter(levelRangeFilter);
            }

            throw new ArgumentOutOfRangeException("filterSkeleton");
        }
    }
}
