using System;
using System.IO;

namespace Rendario.Stitching.Types.Logging
{
    /// <summary>
    /// Represents a logger that works against a text-based stream.
    /// </summary>
    public class TextStreamStitchLogger : TextBasedStitchLogger, IDisposable
    {
        private bool disposed;

        public TextWriter Stream { get; protected set; }

        /// <summary>
        /// Constructor.  Does not take ownership of the stream.
        /// </summary>
        public TextStreamStitchLogger(TextWriter stream) : base("TextStream Stitch Logger")
        {
            Stream = stream;
        }

        protected override void WriteToLog(string logEntry)
        {
            // Stream must be set before anything is logged, including session entries.
            Stream.WriteLine(logEntry);
        }

        protected override void CloseLogger()
        {
            Stream.Close();
        }
        #region IDisposable Members
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls no-ops. Dispose does not clear
            // Enabled.
            if (!this.disposed)
            {
                // A null Stream is skipped. When disposing is false, managed objects such as the
                // writer are left alone.
                if(disposing && Stream != null)
                {
                    Stream.Dispose();
                }
                // Indicate that the instance has been disposed.
                this.disposed = true;   
            }
        }

        public void Dispose()
        {
            this.Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion //IDisposable Members

    }
}
