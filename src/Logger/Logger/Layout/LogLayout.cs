/*
 * Base for the layout wrappers, each handing a log4net layout to appenders through BaseLayout.
 * Create turns an existing log4net layout back into the matching wrapper, and OnLoad activates the
 * wrapped layout once its settings are made.
 */
using System;
using Torritix.Asimov.Logger.Log4NetLib.Layout;
using log4net.Layout;
using SimpleLayout = Torritix.Asimov.Logger.Layout.SimpleLayout;
using XmlLayout = Torritix.Asimov.Logger.Layout.XmlLayout;

namespace Torritix.Asimov.Logger.Layout
{
    public abstract class LogLayout
    {
        internal abstract LayoutSkeleton BaseLayout { get; }

        internal LogLayout()
        {

        }

        internal virtual void OnLoad()
        {
            BaseLayout.ActivateOptions();
        }

        /// <summary>
        /// Checks run in a fixed order: log4net's SimpleLayout, then the plain text and XML
        /// delegate layouts. Anything else, including null, throws ArgumentOutOfRangeException.
        /// </summary>
        public static LogLayout Create(LayoutSkeleton layoutSkeleton)
        {
            log4net.Layout.SimpleLayout simpleLayout;
            PlainPatternLayout patternLayout;
            XmlPatternLayout xmlPatternLayout;

            if ((simpleLayout = (layoutSkeleton as log4net.Layout.SimpleLayout)) != null)
            {
                return new SimpleLayout(simpleLayout);
            }

            if ((patternLayout = (layoutSkeleton as PlainPatternLayout)) != null)
            {
                return new PatternLayout(patternLayout);
            }

            if ((xmlPatternLayout = (layoutSkeleton as XmlPatternLayout)) != null)
            {
                return new Layout.XmlLayout(xmlPatternLayout);
            }

            throw new ArgumentOutOfRangeException("layoutSkeleton");
        }
    }
}
