/*
 * The logging surface that callers use: a name, an enabled check per level and, for each of the
 * five levels from DEBUG to FATAL, one call with just a message and one that also carries an
 * exception.
 */
using System;

namespace Torritix.Asimov.Logger
{
    public interface ILog
    {
        string Name { get; }

        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        void Debug(object message);

        void Debug(object message, Exception exception);

        void Info(object message);

        void Info(object message, Exception exception);

        void Warn(object message);

        void Warn(object message, Exception exception);

        void Error(object message);

        void Error(object message, Exception exception);

        void Fatal(object message);

        void Fatal(object message, Exception exception);
    }
}
