using System.IO;
using System.Text;

namespace Torritix.Asimov.Logger.Log4NetLib.Appender
{
    // Holds the file open like log4net's ExclusiveLock, but without FileMode.Append,
    // so that XmlPatternLayout can seek back over the root's end tag of an appended file.
    internal sealed class SeekableLock : log4net.Appender.FileAppender.LockingModelBase
    {
        private Stream _Stream;

        public override void OpenFile(string filename, bool append, Encoding encoding)
        {
            // OpenOrCreate instead of Append, because a stream in Append mode may not seek before
            // its end. FileShare.Read lets others read the log while it is open.
            _Stream = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read);

            if (append)
            {
                _Stream.Seek(0, SeekOrigin.End);
            }
            else
            {
                // OpenOrCreate keeps old content, so without append the file is truncated.
                _Stream.SetLength(0);
            }
        }

        public override void CloseFile()
        {
            _Stream.Close();
        }

        public override void ActivateOptions()
        {

        }

        public override void OnClose()
        {

        }

        /// <summary>
        /// The same stream serves every write: opened in OpenFile and held until CloseFile, with no
        /// per-write locking.
        /// </summary>
        public override Stream AcquireLock()
        {
            return _Stream;
        }

        public override void ReleaseLock()
        {

        }
    }
}
