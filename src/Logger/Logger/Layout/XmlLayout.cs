/*
 * Wraps the XML delegate layout: the caller's function turns each event into an XElement, and
 * Root, when set, is the template for the element that encloses every entry in a file.
 */
using System;
using System.Xml.Linq;
using Torritix.Asimov.Logger.Log4NetLib.Layout;
using log4net.Layout;

namespace Torritix.Asimov.Logger.Layout
{
    public sealed class XmlLayout : LogLayout
    {
        private readonly XmlPatternLayout _Layout;

        internal override LayoutSkeleton BaseLayout
        {
            get
            {
                return _Layout;
            }
        }

        /// <summary>
        /// If this is left null, each entry is written as a standalone element.
        /// </summary>
        public XElement Root
        {
            get
            {
                return _Layout.Root;
            }
            set
            {
                _Layout.Root = value;
            }
        }

        public XmlLayout(Func<LoggingEvent, XElement> format)
        {
            _Layout = new XmlPatternLayout(loggingEvent => format(new LoggingEvent(loggingEvent)));
        }

        internal XmlLayout(XmlPatternLayout layout)
        {
            _Layout = layout;
        }
    }
}
