/*
 * Redirects a console stream into an in-memory buffer for as long as the object lives, so a test
 * can read what was written, and puts the previous writer back on dispose.
 */
using System;
using System.IO;

namespace Member.Tests
{
    /// <summary>
    /// What the app writes to a console stream while the test runs.
    /// </summary>
    internal sealed class Captured : IDisposable
    {
        private readonly TextWriter _old;
        private readonly Action<TextWriter> _set;
        private readonly StringWriter _text = new StringWriter();
        private readonly TextWriter _writer;

        public Captured(TextWriter old, Action<TextWriter> set)
        {
            _old = old;
            _set = set;
            _writer = TextWriter.Synchronized(_text);
            set(_writer);
        }

        public string Text
        {
            get
            {
                // Reads lock the synchronized wrapper, the same monitor its writes take, so the
                // text is never read in the middle of a write from another thread.
                lock (_writer)
                    return _text.ToString();
            }
        }

        public void Dispose() => _set(_old);
    }
}
