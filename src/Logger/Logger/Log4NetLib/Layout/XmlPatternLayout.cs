/*
 * Writes events as XML elements. When a root template is set and the writer leads to a seekable
 * stream, it keeps the file one well-formed document by ending it with the root's closing tag and
 * overwriting that tag with each new entry. The closing tag text and its byte count are kept in
 * fields between calls; a count of 0 means it is not known yet.
 */
using System;
using System.Dynamic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Torritix.Asimov.FrameworkCore;
using log4net.Core;
using log4net.Layout;
using log4net.Util;

namespace Torritix.Asimov.Logger.Log4NetLib.Layout
{
    internal sealed class XmlPatternLayout : LayoutSkeleton
    {
        private readonly Func<log4net.Core.LoggingEvent, XElement> _Format;
        private string _RootEndElement;
        private int _RootEndElementByteLength;

        public XElement Root { get; set; }

        public XmlPatternLayout(Func<log4net.Core.LoggingEvent, XElement> format)
        {
            _Format = format;
            // False tells log4net appenders that the layout handles exceptions itself, so they
            // append no exception text that would break the XML.
            IgnoresException = false;
        }

        public override void ActivateOptions()
        {

        }

        public override void Format(TextWriter writer, log4net.Core.LoggingEvent loggingEvent)
        {
            var xElement = _Format(loggingEvent);

            StreamWriter streamWriter;

            if (Root != null && IsStreamWriter(writer, out streamWriter))
            {
                var stream = streamWriter.BaseStream;
                
                if (stream.CanSeek)
                {
                    // A position below six bytes counts as an empty file, so the document is
                    // started with the declaration and the root.
                    if (stream.Position < ("</end>").Length)
                    {
                        XDeclaration xDeclaration = new XDeclaration("1.0", writer.Encoding.WebName, null);

                        XElement root = new XElement(Root);
                        root.ReplaceNodes(xElement);

                        string rootString = root.ToString();
                        // With a child inside the copy, ToString puts the end tag on its own line,
                        // so the text after the last newline is the tag, such as "</log>", 6 bytes
                        // in UTF-8.
                        int index = rootString.LastIndexOf(writer.NewLine, StringComparison.Ordinal);

                        _RootEndElement = rootString.Substring(index + writer.NewLine.Length);
                        _RootEndElementByteLength = writer.Encoding.GetByteCount(_RootEndElement);
                        
                        writer.Write(xDeclaration);
                        writer.WriteLine();
                        // Written without a trailing newline, so the file ends exactly with the
                        // end tag and the next call can seek back by its byte count.
                        writer.Write(rootString);
                    }
                    else
                    {
                        // Reached when a new layout instance appends to an existing file. A root
                        // copy holding only a newline forces the end tag onto its own line, so it
                        // can be cut out the same way.
                        if (_RootEndElementByteLength == 0)
                        {
                            XElement currentRootElement = new XElement(Root);
                            currentRootElement.ReplaceNodes(new XText(writer.NewLine));

                            string currentRootElementString = currentRootElement.ToString();
                            int index = currentRootElementString.LastIndexOf(writer.NewLine, StringComparison.Ordinal);

                            _RootEndElement = currentRootElementString.Substring(index + writer.NewLine.Length);
                            _RootEndElementByteLength = writer.Encoding.GetByteCount(_RootEndElement);
                        }

                        // Moves back to just before the end tag, so the new entry overwrites it.
                        stream.Seek(-_RootEndElementByteLength, SeekOrigin.Current);

                        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

                        // Indents each line of the entry with the default indent characters, so it
                        // lines up as a child of the root.
                        foreach (string line in xElement.ToString().Split(new[] { writer.NewLine }, StringSplitOptions.None))
                        {
                            writer.Write(xmlWriterSettings.IndentChars);
                            writer.WriteLine(line);
                        }

                        writer.Write(_RootEndElement);
                    }
                }
                else
                {
                    writer.WriteLine(xElement);
                }
            }
            else
            {
                writer.WriteLine(xElement);
            }
        }

        /// <summary>
        /// Follows nested TextWriterAdapter wrappers, reading each one's inner Writer through
        /// ExposedObject, until a non-adapter remains. Returns true only when that writer is a
        /// StreamWriter.
        /// </summary>
        private bool IsStreamWriter(TextWriter writer, out StreamWriter streamWriter)
        {
            while (true)
            {
                TextWriterAdapter textWriterAdapter;

                if ((textWriterAdapter = writer as TextWriterAdapter) != null)
                {
                    dynamic exposedObject = ExposedObject.From(textWriterAdapter);

                    // Must explicitly typecast to TextWriter. Unexplained issue in MSIL.
                    writer = (TextWriter)exposedObject.Writer;
                }
                else
                {
                    if ((streamWriter = writer as StreamWriter) != null)
                    {
                        return true;
                    }

                    streamWriter = null;
                    return false;
                }
            }
        }
    }
}
