/*
 * Wraps a log4net FileAppender, passing its file name and append flag straight through and handing
 * the log4net object to LogAppender through BaseAppender. The public constructor creates a new
 * log4net appender. The internal one wraps a given appender without touching its locking model.
 */
using Torritix.Asimov.Logger.Log4NetLib.Appender;
using AppenderSkeleton = log4net.Appender.AppenderSkeleton;

namespace Torritix.Asimov.Logger.Appender
{
    public sealed class FileAppender : LogAppender
    {
        private readonly log4net.Appender.FileAppender _Appender;

        internal override AppenderSkeleton BaseAppender
        {
            get
            {
                return _Appender;
            }
        }

        public string File
        {
            get
            {
                return _Appender.File;
            }
            set
            {
                _Appender.File = value;
            }
        }

        public bool AppendToFile
        {
            get
            {
                return _Appender.AppendToFile;
            }
            set
            {
                _Appender.AppendToFile = value;
            }
        }

        public FileAppender()
            : this(new log4net.Appender.FileAppender())
        {
            // SeekableLock keeps the file stream seekable, which appending layouts need to write
            // back over earlier output.
            _Appender.LockingModel = new SeekableLock();
        }

        internal FileAppender(log4net.Appender.FileAppender appender)
        {
            _Appender = appender;
        }
    }
}
