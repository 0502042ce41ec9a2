/*
 * Logs at any LogLevel, including ones callers create, or logs a whole prepared LoggingEvent.
 */
using System;

namespace Torritix.Asimov.Logger
{
    public interface ILogCustom
    {
        bool IsCustomEnabled(LogLevel level);

        void Custom(LogLevel level, object message);

        void Custom(LogLevel level, object message, Exception exception);

        void Custom(LoggingEvent loggingEvent);
    }
}
