/*
 * Base for the public appenders. Each subclass supplies its log4net appender through BaseAppender,
 * and this class builds layout and filter access on top of it. The Layout setter gives the
 * appender the wrapper's log4net layout and then calls the wrapper's OnLoad. The getter wraps the
 * appender's current layout again through LogLayout.Create.
 */
using Torritix.Asimov.Logger.Layout;
using AppenderSkeleton = log4net.Appender.AppenderSkeleton;
using LayoutSkeleton = log4net.Layout.LayoutSkeleton;

namespace Torritix.Asimov.Logger.Appender
{
    public abstract class LogAppender
    {
        private LogFilterList _Filters;

        internal abstract AppenderSkeleton BaseAppender { get; }

        internal LogAppender()
        {

        }

        internal virtual void OnLoad()
        {
            BaseAppender.ActivateOptions();
        }

        public LogLayout Layout
        {
            get
            {
                return LogLayout.Create((LayoutSkeleton)BaseAppender.Layout);
            }
            set
            {
                BaseAppender.Layout = value.BaseLayout;
                value.OnLoad();
            }
        }

        public LogFilterList Filters
        {
            get
            {
                // The list is created once, on first use, and is bound to this appender's log4net
                // object.
                if (_Filters == null)
                {
                    _Filters = new LogFilterList(BaseAppender);
                }

                return _Filters;
            }
        }
    }
}
