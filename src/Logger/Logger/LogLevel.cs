/*
 * Wraps a log4net level so callers can use and compare levels without log4net types. The static
 * fields mirror log4net's standard levels, and the public constructor makes custom ones; equality,
 * hashing, ordering and text all go to the wrapped level.
 */
using System;
using log4net.Core;

namespace Torritix.Asimov.Logger
{
    public sealed class LogLevel : IComparable
    {
        public static readonly LogLevel Off = new LogLevel(log4net.Core.Level.Off);
        public static readonly LogLevel Fatal = new LogLevel(log4net.Core.Level.Fatal);
        public static readonly LogLevel Error = new LogLevel(log4net.Core.Level.Error);
        public static readonly LogLevel Warn = new LogLevel(log4net.Core.Level.Warn);
        public static readonly LogLevel Info = new LogLevel(log4net.Core.Level.Info);
        public static readonly LogLevel Debug = new LogLevel(log4net.Core.Level.Debug);
        public static readonly LogLevel All = new LogLevel(log4net.Core.Level.All);

        private readonly Level _Level;

        internal Level BaseLevel
        {
            get
            {
                return _Level;
            }
        }

        public int Value
        {
            get
            {
                return _Level.Value;
            }
        }

        public string Name
        {
            get
            {
                return _Level.Name;
            }
        }

        /// <summary>
        /// The number places the level among the others. For example, 50000 falls between Info
        /// (40000) and Warn (60000), so a range filter with LogLevelMin Warn drops it.
        /// </summary>
        public LogLevel(int level, string levelName)
        {
            _Level = new Level(level, levelName);
        }

        internal LogLevel(Level level)
        {
            _Level = level;
        }

        /// <summary>
        /// Two separately created wrappers around the same level compare equal. This matters
        /// because the event and filter getters return a new wrapper on each read.
        /// </summary>
        public override bool Equals(object obj)
        {
            return _Level.Equals((obj as LogLevel)?.BaseLevel);
        }

        public override int GetHashCode()
        {
            return _Level.GetHashCode();
        }

        public int CompareTo(object obj)
        {
            return _Level.CompareTo((obj as LogLevel)?.BaseLevel);
        }

        public override string ToString()
        {
            return _Level.ToString();
        }
    }
}
