/*
 * Wraps log4net's SimpleLayout, which writes each event as the level name, " - " and the rendered
 * message, such as "INFO - Started", followed by a newline.
 */
using Torritix.Asimov.Logger.Log4NetLib.Layout;
using Log4NetLayoutSkeleton = log4net.Layout.LayoutSkeleton;
using Log4NetSimpleLayout = log4net.Layout.SimpleLayout;

namespace Torritix.Asimov.Logger.Layout
{
    public sealed class SimpleLayout : LogLayout
    {
        private readonly Log4NetSimpleLayout _Layout;

        internal override Log4NetLayoutSkeleton BaseLayout
        {
            get
            {
                return _Layout;
            }
        }

        public SimpleLayout()
            : this(new Log4NetSimpleLayout())
        {
        }

        internal SimpleLayout(Log4NetSimpleLayout layout)
        {
            _Layout = layout;
        }
    }
}
