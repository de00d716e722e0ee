/*
 * Opens the file as an auto-flushed writer, appending or overwriting, and hands it to the stream
 * logger, which writes to it and closes it.
 */
using System.IO;

namespace Rendario.Stitching.Types.Logging
{
    public class TextFileStitchLogger : TextStreamStitchLogger
    {
        public string OutputFile { get; private set; }

        public TextFileStitchLogger(string outputFile, bool appendIfExisting) : base(null)
        {
            Name = "Text File StitchLogger";
            OutputFile = outputFile;
            Stream = new StreamWriter(outputFile, appendIfExisting) {AutoFlush = true};
        }
    }
}
