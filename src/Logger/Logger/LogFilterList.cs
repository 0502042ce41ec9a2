/*
 * Holds the filters attached to one appender: Add records the filter, registers its log4net filter
 * on the appender, then activates it. Enumeration yields only the filters added here.
 */
using System.Collections;
using System.Collections.Generic;
using log4net.Appender;
using Torritix.Asimov.Logger.Filter;

namespace Torritix.Asimov.Logger
{
    public sealed class LogFilterList : IEnumerable<LogFilter>
    {
        private readonly AppenderSkeleton _Appender;
        private readonly List<LogFilter> _FilterList = new List<LogFilter>();

        internal LogFilterList(AppenderSkeleton appender)
        {
            _Appender = appender;
        }

        public void Add(LogFilter logFilter)
        {
            _FilterList.Add(logFilter);
            // log4net consults an appender's filters in the order they were added, and the first
            // one to accept or deny an event decides.
            _Appender.AddFilter(logFilter.BaseFilter);
            logFilter.OnLoad();
        }

        public IEnumerator<LogFilter> GetEnumerator()
        {
            return _FilterList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
