using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Torritix.Asimov.Logger.Appender;
using Torritix.Asimov.Logger.Layout;

namespace Torritix.Asimov.Logger.Example
{
    // Usage: Logger.Example.exe FILE MESSAGE...
    // Logs each message to the XML file FILE (appending to what an earlier run wrote), then prints the file.
    public static class Program
    {
        public static void Main(string[] args)
        {
            // log4net takes a relative file name from the program's folder: name the file from the current one.
            string path = Path.GetFullPath(args[0]);
            var appender = new FileAppender
            {
                File = path,
                Layout = new XmlLayout(loggingEvent => new XElement("event",
                                                                   new XAttribute("time", loggingEvent.Timestamp),
                                                                   new XAttribute("level", loggingEvent.Level),
                                                                   loggingEvent.Message))
                {
                    // The events go inside this root element, so the file stays one XML document
                    // and a later run adds its events within it.
                    Root = new XElement("log"),
                },
            };
            LogManager.Configure(Assembly.GetExecutingAssembly(), appender);

            ILog log = LogManager.GetLogger(typeof(Program));
            // Each argument after the file name becomes one INFO event; with none, nothing is
            // logged.
            foreach (string message in args.Skip(1))
            {
                log.Info(message);
            }

            // Remove the appender before reading: the tests parse the file as one whole XML
            // document only after removal.
            LogManager.RemoveAppender(Assembly.GetExecutingAssembly(), appender);
            Console.WriteLine(File.ReadAllText(path));
        }
    }
}
